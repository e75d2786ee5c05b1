using UnityEngine;

/// <summary>
/// One line of the credits and licence list. A title's text is a localization key; other lines
/// are shown as written. group picks the section style.
/// </summary>
public class LicenceTextData {
	private int m_index;
	private string m_text;
	private bool m_isTitle;
	private int m_group;

	public LicenceTextData(int index, string text, bool isTitle, int group)
	{
		m_index = index;
		m_text = text;
		m_isTitle = isTitle;
		m_group = group;
	}

	public int index
	{
		get { return m_index; }
	}

	public string text
	{
		get { return m_text; }
	}

	public bool isTitle
	{
		get { return m_isTitle; }
	}

	public int group
	{
		get { return m_group; }
	}
}
