/*
 * Holds one adventure's fixed values: its index, a retirement index, the money it requires and two
 * reward tables. The constructor sets them once, and the read-only properties return them.
 */
using UnityEngine;
using System.Collections.Generic;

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

	public AdventureData(int index, int retirementIndex, int requireMoney, Dictionary<int, float> successRewardList, Dictionary<int, float> failRewardList)
	{
		m_index = index;
		m_retirementIndex = retirementIndex;
		m_requireMoney = requireMoney;
		// Both reward tables keep the same dictionary objects the caller passed in, not copies.
		m_successRewardList = successRewardList;
		m_failRewardList = failRewardList;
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
