// NGUI stand-in: UIPanel, UIScrollView and UIGrid (they keep clip region and position, and lay items out).
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;

	[SerializeField] private float m_alpha = 1f;

	public override float alpha
	{
		get { return m_alpha; }
		set { m_alpha = value; }
	}
}

public class UIScrollView : MonoBehaviour
{
	private Vector3 m_startPosition;
	private bool m_hasStartPosition;

	void Awake()
	{
		RememberStart();
	}

	// Puts the view back where it was at Awake.
	public void ResetPosition()
	{
		RememberStart();
		transform.localPosition = m_startPosition;
	}

	private void RememberStart()
	{
		if (m_hasStartPosition) return;
		m_startPosition = transform.localPosition;
		m_hasStartPosition = true;
	}
}

// Lays its active children out in order in one column, cellHeight apart.
public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	private int m_childCount = -1;

	void Start()
	{
		Reposition();
	}

	// Callers only parent items to the grid, so it follows its child count by itself.
	void Update()
	{
		if (transform.childCount != m_childCount) Reposition();
	}

	public void Reposition()
	{
		m_childCount = transform.childCount;
		int index = 0;
		foreach (Transform child in transform)
		{
			if (!child.gameObject.activeSelf) continue;
			child.localPosition = new Vector3(0f, -index * cellHeight, child.localPosition.z);
			index++;
		}
	}
}
