/*
 * Every frame, stretches the sprite's x scale to the label's measured width plus the sprite's left
 * and right borders, leaving y and z scale unchanged.
 */
using UnityEngine;

[RequireComponent (typeof (UISprite))]
public class AdaptSpriteSize : MonoBehaviour
{	
	public UILabel label;
	
	private UIAtlas.Sprite sprite;
	private UISprite uisprite;
	void Awake()
	{
		uisprite = gameObject.GetComponent<UISlicedSprite>();
		sprite = uisprite.atlas.GetSprite(uisprite.spriteName);
	}
	
	// Use this for initialization
	void Start ()	
	{		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// A zero alpha or a missing label skips resizing for this frame.
		if( uisprite.alpha == 0 || label == null ) {
			return;
		}
		
		UnityEngine.Bounds Bounds =  NGUIMath.CalculateRelativeWidgetBounds(label.transform.parent, label.transform, true, false );
		
		// Borders are the gaps between the outer and inner rects: x is left, y bottom, z right and
		// w top, and only x and z are used below.
		Vector4 border = new Vector4( 
			sprite.inner.xMin - sprite.outer.xMin,
			sprite.inner.yMin - sprite.outer.yMin,
			sprite.outer.xMax - sprite.inner.xMax,
			sprite.outer.yMax - sprite.inner.yMax
			);
		 
		
		uisprite.transform.localScale = new Vector3(
			Bounds.size.x + border.x + border.z,
			uisprite.transform.localScale.y,
			uisprite.transform.localScale.z);
	}
}
