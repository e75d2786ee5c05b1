/*
 * Holds the fixed starting stats of a new career. The constructor copies all thirteen arguments
 * into private fields, and each value is then read through a get-only property of the same name,
 * so no member changes a value after construction.
 */
using UnityEngine;

/// <summary>
/// The values a new career starts from. hpChargingTime is in seconds: every hpChargingTime
/// seconds HP rises by hpChargeQuantity. touchHPConsume is the HP a tap on the desk costs.
/// </summary>
public class InitPlayerData {
	private int m_level;
	private int m_grade;
	private int m_money;
	private int m_experience;
	private int m_hp;
	/// <summary>
	/// A float, unlike most counters here, so the charge interval can be a fraction of a second,
	/// e.g. 2.5.
	/// </summary>
	private float m_hpChargingTime;
	private int m_hpChargeQuantity;
	private int m_workSpeed;
	private int m_workAbility;
	private int m_touchWorkAbility;
	private int m_touchHPConsume;
	private int m_numOfPossibleAdventure;
	private float m_increasedPromotionPercent;

	/// <summary>
	/// Arguments are positional and many share type int, so swapping two of them, such as workSpeed
	/// and workAbility, still compiles; keep call sites in this exact order.
	/// </summary>
	public InitPlayerData(int level,
	                      int grade,
	                      int money,
	                      int experience,
	                      int hp,
	                      float hpChargingTime,
	                      int hpChargeQuantity,
	                      int workSpeed,
	                      int workAbility,
	                      int touchWorkAbility,
	                      int touchHPConsume,
	                      int numOfPossibleAdventure,
	                      float increasedPromotionPercent
	                      )
	{
		// Nothing is checked, so zero or negative values are stored as passed and any validation
		// must happen before construction.
		m_level = level;
		m_grade = grade;
		m_money = money;
		m_experience = experience;
		m_hp = hp;
		m_hpChargingTime = hpChargingTime;
		m_hpChargeQuantity = hpChargeQuantity;
		m_workSpeed = workSpeed;
		m_workAbility = workAbility;
		m_touchWorkAbility = touchWorkAbility;
		m_touchHPConsume = touchHPConsume;
		m_numOfPossibleAdventure = numOfPossibleAdventure;
		m_increasedPromotionPercent = increasedPromotionPercent;
	}

	public int level
	{
		get { return m_level; }
	}

	public int grade
	{
		get { return m_grade; }
	}

	public int money
	{
		get { return m_money; }
	}

	public int experience
	{
		get { return m_experience; }
	}

	public int hp
	{
		get { return m_hp; }
	}

	public float hpChargingTime
	{
		get { return m_hpChargingTime; }
	}

	public int hpChargeQuantity
	{
		get { return m_hpChargeQuantity; }
	}

	public int workSpeed
	{
		get { return m_workSpeed; }
	}

	public int workAbility
	{
		get { return m_workAbility; }
	}

	public int touchWorkAbility
	{
		get { return m_touchWorkAbility; }
	}

	public int touchHPConsume
	{
		get { return m_touchHPConsume; }
	}

	public int numOfPossibleAdventure
	{
		get { return m_numOfPossibleAdventure; }
	}

	/// <summary>
	/// Returned exactly as stored, with no scaling applied here.
	/// </summary>
	public float increasedPromotionPercent
	{
		get { return m_increasedPromotionPercent; }
	}
}
