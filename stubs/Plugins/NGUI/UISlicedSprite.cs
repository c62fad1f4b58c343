// Stand-in for NGUI (UISlicedSprite): plain, keeps what the game sets; nothing is drawn.
public class UISlicedSprite : UISprite
{
}
