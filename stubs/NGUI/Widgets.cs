// NGUI stand-in: UILabel, UISprite, UITexture and UIAtlas (no rendering; they keep text, sprite name, fill and texture).
using UnityEngine;

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
	public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
}
