using UnityEngine;

public static class UISpriteExtensions
{
	// Sizes the sprite to five times its pixel-perfect size.
	public static void MakePixelPerfect_x5(this UISprite sprite)
	{
		sprite.MakePixelPerfect();
		sprite.width = sprite.width * 5;
		sprite.height = sprite.height * 5;
	}
}
