using UnityEngine;

public static class UISpriteExtensions
{
	// Sizes the sprite to five times its source pixels.
	public static void MakePixelPerfect_x5(this UISprite sprite)
	{
		throw new System.NotImplementedException();
	}
}
