/*
 * On Start, resizes this object's sprite, packed sprite or button to a share of the screen size in
 * the chosen directions. Any direction not chosen keeps its current value.
 */
using DallaVo;
using UnityEngine;

public class SizeSpriteToScreen : MonoBehaviour
{ 
	public bool sizeHorizontally;
	public bool sizeVertically;

	public float widthOffsetPercent = 100;
	public float heightOffsetPercent = 100;

	void Start ()
	{
		float width;
		float height;
 
		
		Sprite sprite = GetComponent<Sprite>();
		PackedSprite packedSprite = GetComponent<PackedSprite>();
		UIBtnChangePanel ui = GetComponent<UIBtnChangePanel>();
		
		// Takes the current size from the first of Sprite, PackedSprite and UIBtnChangePanel
		// found; with none of them it does nothing.
		if (sprite == null)
		{
			if (packedSprite ==  null)
			{
				if (ui == null)
				{
					return;
				}

				width = ui.width;
				height = ui.height;
			}
			else
			{
				width = packedSprite.width;
				height = packedSprite.height;
			}
		}
		else
		{
			width = sprite.width;
			height = sprite.height;
		}
		
		var offset = 1f;
		// Smaller screens get a larger multiplier: 2 up to 480 pixels wide, 1.4 below 1280, and 1
		// otherwise.
		if (Screen.width <= 480)
		{
			offset = 2;
		}
		else if (Screen.width < 1280)
		{
			offset = 1.4f;
		}

		var x = NPUtility.IsTablet() ? 1024 : Screen.width;
		var y = NPUtility.IsTablet() ? 768 : Screen.height;

		x = Screen.width;
		y = Screen.height;

		// For example, an 800-pixel-wide screen with widthOffsetPercent 50 gives 800 * 1.4 = 1120,
		// then 1120 / 100 * 50 = 560.
		if (sizeHorizontally) 
		{
			width = x * offset;
			width = (width / 100f) * widthOffsetPercent;
		}
		
		if (sizeVertically)
		{
			height = y * offset;
			height = (height / 100f) * heightOffsetPercent;
		}
		
		// A Sprite is set up on its own terms; of the other two, only the packed sprite is set up
		// when both exist.
		if (sprite != null)
		{
			sprite.Setup(width, height, sprite.lowerLeftPixel, sprite.pixelDimensions);
		}
		
		if (packedSprite != null)
		{
			packedSprite.Setup(width, height);
		}
		else if (ui != null)
		{
			ui.Setup(width, height);
		}
	} 
}
