/*
 * On Start, takes the size of the first of Sprite, PackedSprite or UIBtnChangePanel found on the
 * object, optionally replaces width and height with a screen-scaled value, and applies the result
 * back through Setup.
 */
using UnityEngine;

public class SizeSpriteToScreen : MonoBehaviour {
	
	public bool sizeHorizontally = false;
	public bool sizeVertically = false;

	public float widthOffsetPercent = 100f;
	public float heightOffsetPercent = 100f;

	void Start () {

		float wid=1f;
		float hei=1f;

		Sprite pSprite			= GetComponent<Sprite>();
		PackedSprite pPacked	= GetComponent<PackedSprite>();
		UIBtnChangePanel pChange	= GetComponent<UIBtnChangePanel>();

		if( pSprite == null )
		{
			if( pPacked == null )
			{
				if( pChange == null )
				{	
					return;
				}
				else
				{
					wid = pChange.width;
					hei = pChange.height;
				}
			}
			else
			{
				wid = pPacked.width;
				hei = pPacked.height;
			}
		}
		else
		{
			wid = pSprite.width;
			hei = pSprite.height;
		}

		float multiplier = 1f;
		
		// Narrow screens scale up more: a width of 480 or less gives 2, below 1280 gives 1.4, else
		// 1. For a screen 800 wide with widthOffsetPercent 50: 800 times 1.4 is 1120, then 1120 /
		// 100 times 50 is 560.
		if (Screen.width <= 480)
		{
			multiplier = 2f;
		}
		else if (Screen.width < 1280)
		{
			multiplier = 1.4f;
		}
		
		//defaults
		float screenWidth = Screen.width > 1024 ? 1024 : Screen.width;
		float screenHeight = Screen.height > 768 ? 768 : Screen.height;

		screenWidth = Screen.width;
		screenHeight = Screen.height;

		if (sizeHorizontally)
		{
			wid = screenWidth * multiplier;
			wid = ((wid / 100f) * widthOffsetPercent);
		}

		if (sizeVertically)
		{
			hei = screenHeight * multiplier;
			hei = ((hei / 100f) * heightOffsetPercent);
		}

		if( pSprite != null )
		{
			pSprite.Setup( wid, hei, pSprite.lowerLeftPixel, pSprite.pixelDimensions );
		}
		
		// A Sprite is set up alongside either component; UIBtnChangePanel is used only when there
		// is no PackedSprite.
		if( pPacked != null )
		{
			pPacked.Setup( wid, hei );
		}
		else if( pChange != null )
		{
			pChange.Setup( wid, hei );
		}
	}
}
