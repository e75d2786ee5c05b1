// NGUI stand-in: TypewriterEffect, which reveals its UILabel's text over time from when it is enabled.
using UnityEngine;

public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 20;

	private UILabel m_label;
	private string m_fullText = string.Empty;
	private string m_shownText;
	private float m_startTime;

	void OnEnable()
	{
		m_label = GetComponent<UILabel>();
		m_shownText = null;
		m_startTime = Time.time;
	}

	// The label shows the first characters of the full text; text set by a caller meanwhile becomes the new full text.
	void Update()
	{
		if (m_label == null) return;
		if (m_label.text != m_shownText) m_fullText = m_label.text ?? string.Empty;
		int count = System.Math.Min(m_fullText.Length, (int)((Time.time - m_startTime) * charsPerSecond + 0.0001f));
		m_shownText = m_fullText.Substring(0, count);
		m_label.text = m_shownText;
		// Done typing: it removes itself, so callers can tell a finished label by the missing component.
		if (count > 0 && count == m_fullText.Length) Destroy(this);
	}

	// Stopping (or destroying) it gives back the full text, unless a caller has set other text since.
	void OnDisable()
	{
		if (m_label != null && m_label.text == m_shownText) m_label.text = m_fullText;
		m_shownText = null;
	}
}
