using UnityEngine;
using System.Collections.Generic;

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

	public EventStoryData(int index, int rankType, int randomQuestioner, Dictionary<int, float> okRewardList, Dictionary<int, float> cancelRewardList)
	{
		m_index = index;
		m_rankType = rankType;
		m_randomQuestioner = randomQuestioner;
		m_okRewardList = okRewardList;
		m_cancelRewardList = cancelRewardList;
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
