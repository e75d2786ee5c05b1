/*
 * An immutable row that XMLManager builds from one UpgradeTalkingData Row and passes to
 * GameManager.AddUpgradeTalkingData; each field is set once in the constructor and only read
 * afterwards.
 */
using UnityEngine;

/// <summary>
/// One talking-upgrade level; type is an eUpgradeTalkingType code.
/// </summary>
public class UpgradeTalkingData {
	private int m_index;
	/// <summary>
	/// A raw int; nothing here checks it against the enum.
	/// </summary>
	private int m_type;
	private int m_price;
	/// <summary>
	/// This is the only fractional field. XMLManager's Float reads it in the invariant culture, so
	/// a table value of 0.5 arrives as 0.5f on any device locale.
	/// </summary>
	private float m_upgradePromotionPercent;
	private int m_upgradeAddMoney;
	private int m_upgradeAddExp;
	private int m_upgradeLowRankWorkAbility;

	public UpgradeTalkingData(int index, int type, int price, float upgradePromotionPercent, int upgradeAddMoney, int upgradeAddExp, int upgradeLowRankWorkAbility)
	{
		m_index = index;
		m_type = type;
		m_price = price;
		m_upgradePromotionPercent = upgradePromotionPercent;
		m_upgradeAddMoney = upgradeAddMoney;
		m_upgradeAddExp = upgradeAddExp;
		m_upgradeLowRankWorkAbility = upgradeLowRankWorkAbility;
	}

	public int index
	{
		get { return m_index; }
	}

	public int type
	{
		get { return m_type; }
	}

	public int price
	{
		get { return m_price; }
	}

	public float upgradePromotionPercent
	{
		get { return m_upgradePromotionPercent; }
	}

	public int upgradeAddMoney
	{
		get { return m_upgradeAddMoney; }
	}

	public int upgradeAddExp
	{
		get { return m_upgradeAddExp; }
	}

	public int upgradeLowRankWorkAbility
	{
		get { return m_upgradeLowRankWorkAbility; }
	}
}
