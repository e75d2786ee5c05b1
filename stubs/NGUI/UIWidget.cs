// NGUI stand-in: UIRect and UIWidget, the base of labels, sprites and textures (no rendering; they keep their values).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }

	// The nearest UIRect on an ancestor object (never this one).
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null) return rect;
			}
			return null;
		}
	}
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight,
	}

	public Color color = Color.white;
	public int depth;

	[SerializeField] private int m_width = 100;
	[SerializeField] private int m_height = 100;
	[SerializeField] private AspectRatioSource m_keepAspectRatio = AspectRatioSource.Free;
	[SerializeField] private float m_aspectRatio = 1f;
	[SerializeField] private bool m_autoResizeBoxCollider;

	public override float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// With BasedOnHeight the width follows the height, so setting it only keeps the ratio.
	public int width
	{
		get { return m_width; }
		set
		{
			if (m_keepAspectRatio == AspectRatioSource.BasedOnHeight) SetSize(Mathf.RoundToInt(m_height * m_aspectRatio), m_height);
			else if (m_keepAspectRatio == AspectRatioSource.BasedOnWidth) SetSize(value, Mathf.RoundToInt(value / m_aspectRatio));
			else SetSize(value, m_height);
		}
	}

	// With BasedOnWidth the height follows the width, so setting it only keeps the ratio.
	public int height
	{
		get { return m_height; }
		set
		{
			if (m_keepAspectRatio == AspectRatioSource.BasedOnWidth) SetSize(m_width, Mathf.RoundToInt(m_width / m_aspectRatio));
			else if (m_keepAspectRatio == AspectRatioSource.BasedOnHeight) SetSize(Mathf.RoundToInt(value * m_aspectRatio), value);
			else SetSize(m_width, value);
		}
	}

	// Setting it records the current width / height ratio.
	public AspectRatioSource keepAspectRatio
	{
		get { return m_keepAspectRatio; }
		set
		{
			m_keepAspectRatio = value;
			m_aspectRatio = m_height > 0 ? (float)m_width / m_height : 1f;
		}
	}

	// When on, a BoxCollider on the same object follows the widget's size.
	public bool autoResizeBoxCollider
	{
		get { return m_autoResizeBoxCollider; }
		set
		{
			m_autoResizeBoxCollider = value;
			if (value) ResizeCollider();
		}
	}

	// There is no atlas here, so the widget keeps its current size.
	public void MakePixelPerfect()
	{
		SetSize(m_width, m_height);
	}

	private void SetSize(int w, int h)
	{
		m_width = w;
		m_height = h;
		if (m_autoResizeBoxCollider) ResizeCollider();
	}

	private void ResizeCollider()
	{
		BoxCollider box = GetComponent<BoxCollider>();
		if (box == null) return;
		box.size = new Vector3(m_width, m_height, box.size.z);
	}
}
