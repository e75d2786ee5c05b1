/*
 * An immutable row that XMLManager builds from one UpgradeLeaderShipData Row and passes to
 * GameManager.AddUpgradeLeaderShipData; the constructor sets all six integer fields once, and the
 * properties only read them.
 */
using UnityEngine;

/// <summary>
/// One leadership-upgrade level; type is an eUpgradeLeaderShipType code.
/// </summary>
public class UpgradeLeaderShipData {
	private int m_index;
	/// <summary>
	/// A raw int, not checked against the enum here.
	/// </summary>
	private int m_type;
	private int m_price;
	/// <summary>
	/// The three upgrade amounts are whole numbers, because XMLManager's Int rejects any fractional
	/// value in the table.
	/// </summary>
	private int m_upgradeLeaderShipHP;
	private int m_upgradeLeaderShipMoney;
	private int m_upgradeLeaderShipExp;

	public UpgradeLeaderShipData(int index, int type, int price, int upgradeLeaderShipHP, int upgradeLeaderShipMoney, int upgradeLeaderShipExp)
	{
		m_index = index;
		m_type = type;
		m_price = price;
		m_upgradeLeaderShipHP = upgradeLeaderShipHP;
		m_upgradeLeaderShipMoney = upgradeLeaderShipMoney;
		m_upgradeLeaderShipExp = upgradeLeaderShipExp;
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

	public int upgradeLeaderShipHP
	{
		get { return m_upgradeLeaderShipHP; }
	}

	public int upgradeLeaderShipMoney
	{
		get { return m_upgradeLeaderShipMoney; }
	}

	public int upgradeLeaderShipExp
	{
		get { return m_upgradeLeaderShipExp; }
	}
}
