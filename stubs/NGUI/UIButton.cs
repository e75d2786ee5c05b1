// NGUI stand-in: UIButton and UIButtonScale (no touch input here; they keep their settings).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public Color defaultColor = Color.white;

	// A button takes clicks while it is enabled and its collider, if any, is on.
	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			return enabled && (col == null || col.enabled);
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			enabled = value;
		}
	}
}

public class UIButtonScale : MonoBehaviour
{
}
