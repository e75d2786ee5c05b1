using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One event story. rankType is an eRankType code; randomQuestioner is the 1-based coworker in
/// GameMain.characterList, 0 for an equal-rank story. Reward keys are eOkRewardType and
/// eCancelRewardType codes.
/// </summary>
public class EventStoryData {
	private int m_index;
	private int m_rankType;
	private int m_randomQuestioner;

	private Dictionary<int, float> m_okRewardList;
	private Dictionary<int, float> m_cancelRewardList;

	public EventStoryData(int index, int rankType, int randomQuestioner, string okReward, string cancelReward)
	{
		m_index = index;
		m_rankType = rankType;
		m_randomQuestioner = randomQuestioner;
		m_okRewardList = ParseRewardList(okReward);
		m_cancelRewardList = ParseRewardList(cancelReward);
	}

	// Comma-separated type=value pairs, e.g. "1=5,3=-100", read as SubGradeData reads its rewards.
	private static Dictionary<int, float> ParseRewardList(string reward)
	{
		Dictionary<int, float> rewardList = new Dictionary<int, float>();

		foreach(string item in reward.Split(','))
		{
			string[] typevalue = item.Split('=');

			if(typevalue.Length <= 1)
			{
				continue;
			}

			rewardList.Add(int.Parse(typevalue[0], CultureInfo.InvariantCulture), float.Parse(typevalue[1], CultureInfo.InvariantCulture));
		}

		return rewardList;
	}

	public int index
	{
		get { return m_index; }
	}

	public int rankType
	{
		get { return m_rankType; }
	}

	public int randomQuestioner
	{
		get { return m_randomQuestioner; }
	}

	public Dictionary<int, float> okRewardList
	{
		get { return m_okRewardList; }
	}

	public Dictionary<int, float> cancelRewardList
	{
		get { return m_cancelRewardList; }
	}
}
