using UnityEngine;

/// <summary>
/// One shop item. id is the store SKU; changeMoney is the gold the purchase adds (0 for the
/// non-gold items).
/// </summary>
public class ShopItemData {
	private int m_index;
	private string m_id;
	private string m_priceStr;
	private int m_changeMoney;

	public ShopItemData(int index, string id, string priceStr, int changeMoney)
	{
		m_index = index;
		m_id = id;
		m_priceStr = priceStr;
		m_changeMoney = changeMoney;
	}

	public int index
	{
		get { return m_index; }
	}

	public string id
	{
		get { return m_id; }
	}

	public string priceStr
	{
		get { return m_priceStr; }
	}

	public int changeMoney
	{
		get { return m_changeMoney; }
	}
}
