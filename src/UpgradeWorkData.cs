/*
 * An immutable row that XMLManager builds from one UpgradeWorkData Row, parsing all six fields as
 * integers, and passes to GameManager.AddUpgradeWorkData; the properties only read what the
 * constructor set.
 */
using UnityEngine;

/// <summary>
/// One work-upgrade level; type is an eUpgradeWorkType code.
/// </summary>
public class UpgradeWorkData {
	private int m_index;
	/// <summary>
	/// A raw int; nothing here checks it against the enum.
	/// </summary>
	private int m_type;
	private int m_price;
	private int m_upgradeWorkAbility;
	private int m_upgradeTouchWorkAbility;
	/// <summary>
	/// Whole numbers only, because XMLManager's Int rejects a value such as 1.5.
	/// </summary>
	private int m_reducedHelpMaxTime;

	public UpgradeWorkData(int index, int type, int price, int upgradeWorkAbility, int upgradeTouchWorkAbility, int reducedHelpMaxTime)
	{
		m_index = index;
		m_type = type;
		m_price = price;
		m_upgradeWorkAbility = upgradeWorkAbility;
		m_upgradeTouchWorkAbility = upgradeTouchWorkAbility;
		m_reducedHelpMaxTime = reducedHelpMaxTime;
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

	public int upgradeWorkAbility
	{
		get { return m_upgradeWorkAbility; }
	}

	public int upgradeTouchWorkAbility
	{
		get { return m_upgradeTouchWorkAbility; }
	}

	public int reducedHelpMaxTime
	{
		get { return m_reducedHelpMaxTime; }
	}
}
