/*
 * Holds only a row index, read by XMLManager from the OpeningStory table.
 */
using UnityEngine;

public class OpeningStory {
	private int m_index;

	public OpeningStory(int index)
	{
		m_index = index;
	}

	public int index
	{
		get { return m_index; }
	}
}
