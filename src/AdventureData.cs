using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// One adventure. Reward keys are eOkRewardType codes on success and eCancelRewardType codes on
/// failure.
/// </summary>
public class AdventureData {
	private int m_index;
	private int m_retirementIndex;
	private int m_requireMoney;

	private Dictionary<int, float> m_successRewardList;
	private Dictionary<int, float> m_failRewardList;

	public AdventureData(int index, int retirementIndex, int requireMoney, string successReward, string failReward)
	{
		m_index = index;
		m_retirementIndex = retirementIndex;
		m_requireMoney = requireMoney;
		m_successRewardList = ParseRewardList(successReward);
		m_failRewardList = ParseRewardList(failReward);
	}

	// Comma-separated type=value pairs, e.g. "2=300,16=5", read as SubGradeData reads its rewards.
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

	public int retirementIndex
	{
		get { return m_retirementIndex; }
	}

	public int requireMoney
	{
		get { return m_requireMoney; }
	}

	public Dictionary<int, float> successRewardList
	{
		get { return m_successRewardList; }
	}

	public Dictionary<int, float> failRewardList
	{
		get { return m_failRewardList; }
	}
}
