/*
 * An immutable row: XMLManager parses the five integer attributes of one UpgradeHPData Row, passes
 * them here and hands the object to GameManager.AddUpgradeHPData, and the read-only properties
 * return the values unchanged.
 */
using UnityEngine;

/// <summary>
/// One HP-upgrade level; type is an eUpgradeHPType code.
/// </summary>
public class UpgradeHPData {
	private int m_index;
	/// <summary>
	/// Stored as a raw int; nothing here checks it against the enum.
	/// </summary>
	private int m_type;
	private int m_price;
	private int m_upgradeHP;
	private int m_upgradeHPChargeQuantity;

	public UpgradeHPData(int index, int type, int price, int upgradeHP, int upgradeHPChargeQuantity)
	{
		m_index = index;
		m_type = type;
		m_price = price;
		m_upgradeHP = upgradeHP;
		m_upgradeHPChargeQuantity = upgradeHPChargeQuantity;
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

	public int upgradeHP
	{
		get { return m_upgradeHP; }
	}

	public int upgradeHPChargeQuantity
	{
		get { return m_upgradeHPChargeQuantity; }
	}
}
