/*
 * Holds the fixed figures for one grade, set once by the constructor and read back through
 * getters. Two getters, helpMaxTime and lowRankWorkAbility, are computed on each read instead:
 * they combine the stored figure with the current player's upgrade totals, taken from
 * GameManager's myPlayerInfo. Both therefore follow the player's upgrades without rebuilding this
 * object. They can only be read once GameManager has a player.
 */
using UnityEngine;

public class GradeData {
	private int m_index;
	private int m_availableWork;
	private int m_experience;
	private int m_workHP;
	private int m_rewardMoney;
	private int m_rewardExp;
	private int m_promotionPercent;
	private int m_severancePay;
	private string m_imgPath;

	private int m_helpMinTime;
	private int m_helpMaxTime;
	private int m_lowRankWorkHP;
	private int m_lowRankWorkAbility;
	private int m_lowRankMinusHPAtAddWork;
	private int m_lowRankTouchHPConsume;
	private int m_lowRankTouchWorkAbility;
	private int m_partTimeJobRewardExp;
	
	public GradeData(int index,
	                 int availableWork, 
	                 int experience, 
	                 int workHP, 
	                 int rewardMoney, 
	                 int rewardExp, 
	                 int promotionPercent,
	                 int severancePay,
	                 string imgPath,
	                 int helpMinTime,
	                 int helpMaxTime,
	                 int lowRankWorkHP,
	                 int lowRankWorkAbility,
	                 int lowRankMinusHPAtAddWork,
	                 int lowRankTouchHPConsume,
	                 int lowRankTouchWorkAbility,
	                 int partTimeJobRewardExp
	                 )
	{
		m_index = index;
		m_availableWork = availableWork;
		m_experience = experience;
		m_workHP = workHP;
		m_rewardMoney = rewardMoney;
		m_rewardExp = rewardExp;
		m_promotionPercent = promotionPercent;
		m_severancePay = severancePay;
		m_imgPath = imgPath;
		m_helpMinTime = helpMinTime;
		m_helpMaxTime = helpMaxTime;
		m_lowRankWorkHP = lowRankWorkHP;
		m_lowRankWorkAbility = lowRankWorkAbility;
		m_lowRankMinusHPAtAddWork = lowRankMinusHPAtAddWork;
		m_lowRankTouchHPConsume = lowRankTouchHPConsume;
		m_lowRankTouchWorkAbility = lowRankTouchWorkAbility;
		m_partTimeJobRewardExp = partTimeJobRewardExp;
	}
	
	public int index
	{
		get { return m_index; }
	}
	
	public int availableWork
	{
		get { return m_availableWork; }
	}
	
	public int experience
	{
		get { return m_experience; }
	}

	public int workHP
	{
		get { return m_workHP; }
	}

	public int rewardMoney
	{
		get { return m_rewardMoney; }
	}
	
	public int rewardExp
	{
		get { return m_rewardExp; }
	}

	public int promotionPercent
	{
		get { return m_promotionPercent; }
	}

	public int severancePay
	{
		get { return m_severancePay; }
	}
	
	public string imgPath
	{
		get { return m_imgPath; }
	}

	public int helpMinTime
	{
		get { return m_helpMinTime; }
	}
	
	/// <summary>
	/// The stored maximum minus the reduction that PlayerInfo sums from its work upgrades. For
	/// example, a stored 30 with upgrades worth 5 reads as 25. No bound is applied to the result.
	/// </summary>
	public int helpMaxTime
	{
		get { return m_helpMaxTime - Singleton<GameManager>.instance.myPlayerInfo.minusHelpMaxTime; }
	}

	public int lowRankWorkHP
	{
		get { return m_lowRankWorkHP; }
	}

	/// <summary>
	/// The stored ability plus the low-rank bonus that PlayerInfo sums from its talking upgrades,
	/// so a stored 4 with a bonus of 3 reads as 7.
	/// </summary>
	public int lowRankWorkAbility
	{
		get { return m_lowRankWorkAbility + Singleton<GameManager>.instance.myPlayerInfo.upgradeLowRankWorkAbility; }
	}
	
	public int lowRankMinusHPAtAddWork
	{
		get { return m_lowRankMinusHPAtAddWork; }
	}

	public int lowRankTouchHPConsume
	{
		get { return m_lowRankTouchHPConsume; }
	}
	
	public int lowRankTouchWorkAbility
	{
		get { return m_lowRankTouchWorkAbility; }
	}

	public int partTimeJobRewardExp
	{
		get { return m_partTimeJobRewardExp; }
	}

}
