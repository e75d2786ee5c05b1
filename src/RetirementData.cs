using UnityEngine;

/// <summary>
/// One ending. percent is the starting chance, in percent, of surviving it; each time the ending
/// happens the chance rises by increasedPercent, up to maxPercent.
/// </summary>
public class RetirementData {
	private int m_index;
	private float m_percent;
	private float m_increasedPercent;
	private float m_maxPercent;

	public RetirementData(int index, float percent, float increasedPercent, float maxPercent)
	{
		m_index = index;
		m_percent = percent;
		m_increasedPercent = increasedPercent;
		m_maxPercent = maxPercent;
	}

	public int index
	{
		get { return m_index; }
	}

	public float percent
	{
		get { return m_percent; }
	}

	public float increasedPercent
	{
		get { return m_increasedPercent; }
	}

	public float maxPercent
	{
		get { return m_maxPercent; }
	}
}
