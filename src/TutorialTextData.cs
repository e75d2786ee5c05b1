/*
 * Holds only the row index XMLManager reads from the TutorialTextData table.
 */
using UnityEngine;

public class TutorialTextData {
	private int m_index;

	public TutorialTextData(int index)
	{
		m_index = index;
	}

	public int index
	{
		get { return m_index; }
	}
}
