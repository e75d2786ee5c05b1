using UnityEngine;
using System.Collections.Generic;

public class SubGradeData {
	private int m_index;
	private string m_imgPath;
	private int m_checkNum;
	private int m_percent;

	private Dictionary<int, float> m_rewardList = new Dictionary<int, float>();
	
	public SubGradeData(int index, string imgPath, int checkNum, int percent, string reward)
	{
		m_index = index;
		m_imgPath = imgPath;
		m_checkNum = checkNum;
		m_percent = percent;

		// The reward string is comma-separated type=value pairs, e.g. "1=5,3=1". Pieces without
		// '=' are skipped. A non-number throws, and a repeated type throws from Dictionary.Add.
		// Values are read with the invariant culture, so "0.5" is a half on every device.
		foreach(string item in reward.Split(','))
		{
			string[] pair = item.Split('=');

			if(pair.Length <= 1)
			{
				continue;
			}

			m_rewardList.Add(int.Parse(pair[0]), float.Parse(pair[1], System.Globalization.CultureInfo.InvariantCulture));
		}
	}

	public int index
	{
		get { return m_index; }
	}
	
	public string imgPath
	{
		get { return m_imgPath; }
	}

	public int checkNum
	{
		get { return m_checkNum; }
	}

	public int percent
	{
		get { return m_percent; }
	}

	public Dictionary<int, float> rewardList
	{
		get { return m_rewardList; }
	}
}
