/*
 * Shared mahjong constants: tile sizes used for layout, asset paths, default item codes, motion
 * clip names for male and female hands, and a six-entry UV table. GetIdleAnimName returns the
 * female idle clip for Gender.Female and the male one for any other value; MJHand plays it from
 * the motion path below when no equipped part supplies a motion.
 */
using UnityEngine;
public class MahjongConfig : MonoBehaviour
{
    /// <summary>
    /// MJPaiWall steps its row offset by this per tile, and by half of it before each group.
    /// </summary>
    public const float MJ_LENGHT =0.041f;                              //麻将长度
    public const float MJ_HEIGHT =0.055f;                              //麻将高度
    /// <summary>
    /// Matches the 0.0273 z offset that MJPaiWall uses for the stacked fourth kong tile.
    /// </summary>
    public const float MJ_WITDH = 0.0273f;                              //麻将宽度
    public const float MJ_EX_MO = 0.02f;                                //麻将摸牌的额外距离

    //action assetbundle path
    public const string CONST_MAHJONG_MOTION_RES_PATH = "Data/Mahjong/Motion";
    
    /// <summary>
    /// These fields are static but not const, so a change made at run time is seen by every reader.
    /// </summary>
    public static string MODE_HAND_BOY = "majiang_girl";              //男模式默認手部
    public static string MODE_HAND_GIRL = "majiang_girl";             //女模式默認手部

    public static int MJ_MOREN_FONT = 520094;                                       //麻将默认字体
    public static int MJ_MOREN_BEST = 520097;                                       //最强五的默认理由

    //motion
    public static string MOTION_PLAY_CARD_BOY = "mahjong_man_dapai1";                //出牌动作
    public static string MOTION_SORT_CARD_BOY = "mahjong_man_chapai";                //摸牌动作
    public static string MOTION_START_BOY     = "mahjong_man_kaishi";                //开局动作
    public static string MOTION_PENG_BOY      = "mahjong_man_chipai";                //碰牌动作
    public static string MOTION_TUIPAI_BOY    = "mahjong_man_tuipai";                //摊牌动作
    
    public static string MOTION_PLAY_CARD_GIRL = "mahjong_woman_dapai1";                //出牌动作
    public static string MOTION_SORT_CARD_GIRL = "mahjong_woman_chapai";                //摸牌动作
    public static string MOTION_START_GIRL = "mahjong_woman_kaishi";                //开局动作
    public static string MOTION_PENG_GIRL = "mahjong_woman_chipai";                //碰牌动作
    public static string MOTION_TUIPAI_GIRL = "mahjong_woman_tuipai";                //摊牌动作

    /// <summary>
    /// These are the clips that GetIdleAnimName chooses between.
    /// </summary>
    public static string MOTION_IDLE_WOMAN = "mahjong_woman_idle";                //待机动作
    public static string MOTION_IDLE_MAN    = "mahjong_man_idle";                //待机动作

    public static string MOTION_START_GAME_BOY = "majiang_man_pose01";               //开局的动作
    public static string MOTION_START_GAME_GIRL_R = "majiang_woman_pose01";         //开局的动作 R
    public static string MOTION_START_GAME_GIRL_L = "majiang_woman_pose02";         //开局的动作 L

    //已准备的动作
    public static string MOTION_MAN_WAITING01 = "mahjong_man_waiting01";
    public static string MOTION_MAN_WAITING02 = "mahjong_man_waiting02";
    public static string MOTION_WOMAN_WAITING01 = "mahjong_woman_waiting01";
    public static string MOTION_WOMAN_WAITING02 = "mahjong_woman_waiting02";

    
    public static string MATERIAL_WHITE_MJ = "_both_mahjong";

    public static string MAHJONG_FONT_ATLAS = "Picture/Mahjong/Atlas/";//麻将字体输入框的字体图片的路径

  
    public static Vector2[] UV_SHAIZI = new Vector2[]{
         new Vector2(0.0069f, 0.9931f),
         new Vector2(0.3603f, 0.9931f),
         new Vector2(0.3019f, 0.6592f), 
         new Vector2(0.6553f, 0.6592f), 
         new Vector2(0.3603f, 0.3262f), 
         new Vector2(0.0069f, 0.3262f)};



    public static string GetIdleAnimName(Gender gender)
    {
        return gender == Gender.Female ? MOTION_IDLE_WOMAN : MOTION_IDLE_MAN;
    }
    
}
