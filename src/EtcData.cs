/*
 * Stores the single-valued game rules from the data tables, set once in the constructor and only
 * read afterwards. GameManager keeps one instance, handed over with SetEtcData, and reads its
 * charge minutes for the adventure, ad and part-time job recharges and longTimeNoSeeHour for the
 * away check at game end.
 */
using UnityEngine;

/// <summary>
/// Single values for the game rules. The percents are read per mille by the callers (percent
/// times ten out of 1000). The charge times are in minutes and stay under an hour, because the
/// callers show only minutes and seconds; longTimeNoSeeHour is in hours.
/// </summary>
public class EtcData {
	private int m_eventStoryCheckNum;
	private float m_eventStoryPercent;
	private int m_feverTimeCheckNum;
	private float m_feverTimePercent;
	private int m_contractEmployeeFailCount;
	private int m_promotionFailCount;
	private int m_lowRankEmployeeAngerCheckNum;
	private int m_skipOpeningNum;
	private int m_addPromotionPercentAtClassType;
	private int m_partTimeJobRewardMin;
	private int m_partTimeJobRewardMax;
	private int m_longTimeNoSeeHour;
	private int m_adventureChargeMinute;
	private int m_adventureADChargeMinute;
	private int m_partTimeJobChargeMinute;

	/// <summary>
	/// Stores every argument unchanged, in the order of the fields. Nothing is checked here, so a
	/// partTimeJobRewardMin above partTimeJobRewardMax, or a zero or negative minute count, reaches
	/// the callers as given.
	/// </summary>
	public EtcData(int eventStoryCheckNum,
	               float eventStoryPercent,
	               int feverTimeCheckNum,
	               float feverTimePercent,
	               int contractEmployeeFailCount,
	               int promotionFailCount,
	               int lowRankEmployeeAngerCheckNum,
	               int skipOpeningNum,
	               int addPromotionPercentAtClassType,
	               int partTimeJobRewardMin,
	               int partTimeJobRewardMax,
	               int longTimeNoSeeHour,
	               int adventureChargeMinute,
	               int adventureADChargeMinute,
	               int partTimeJobChargeMinute
	               )
	{
		m_eventStoryCheckNum = eventStoryCheckNum;
		m_eventStoryPercent = eventStoryPercent;
		m_feverTimeCheckNum = feverTimeCheckNum;
		m_feverTimePercent = feverTimePercent;
		m_contractEmployeeFailCount = contractEmployeeFailCount;
		m_promotionFailCount = promotionFailCount;
		m_lowRankEmployeeAngerCheckNum = lowRankEmployeeAngerCheckNum;
		m_skipOpeningNum = skipOpeningNum;
		m_addPromotionPercentAtClassType = addPromotionPercentAtClassType;
		m_partTimeJobRewardMin = partTimeJobRewardMin;
		m_partTimeJobRewardMax = partTimeJobRewardMax;
		m_longTimeNoSeeHour = longTimeNoSeeHour;
		m_adventureChargeMinute = adventureChargeMinute;
		m_adventureADChargeMinute = adventureADChargeMinute;
		m_partTimeJobChargeMinute = partTimeJobChargeMinute;
	}

	public int eventStoryCheckNum
	{
		get { return m_eventStoryCheckNum; }
	}

	public float eventStoryPercent
	{
		get { return m_eventStoryPercent; }
	}

	public int feverTimeCheckNum
	{
		get { return m_feverTimeCheckNum; }
	}

	public float feverTimePercent
	{
		get { return m_feverTimePercent; }
	}

	public int contractEmployeeFailCount
	{
		get { return m_contractEmployeeFailCount; }
	}

	public int promotionFailCount
	{
		get { return m_promotionFailCount; }
	}

	public int lowRankEmployeeAngerCheckNum
	{
		get { return m_lowRankEmployeeAngerCheckNum; }
	}

	public int skipOpeningNum
	{
		get { return m_skipOpeningNum; }
	}

	public int addPromotionPercentAtClassType
	{
		get { return m_addPromotionPercentAtClassType; }
	}

	public int partTimeJobRewardMin
	{
		get { return m_partTimeJobRewardMin; }
	}

	public int partTimeJobRewardMax
	{
		get { return m_partTimeJobRewardMax; }
	}

	/// <summary>
	/// Compared with the hours since the last save in GameManager.CheckTimeAtGameEnd using &gt;=.
	/// For example, with 24 and a save 30 hours ago the check is true.
	/// </summary>
	public int longTimeNoSeeHour
	{
		get { return m_longTimeNoSeeHour; }
	}

	/// <summary>
	/// Added to DateTime.Now with AddMinutes when the free adventure recharge starts. For example,
	/// 30 makes the next adventure due 30 minutes after the one that was used.
	/// </summary>
	public int adventureChargeMinute
	{
		get { return m_adventureChargeMinute; }
	}

	/// <summary>
	/// Used the same way for the wait on an adventure by ad. Only the due time is set from it; the
	/// wait flag is turned on separately.
	/// </summary>
	public int adventureADChargeMinute
	{
		get { return m_adventureADChargeMinute; }
	}

	/// <summary>
	/// Used the same way for the wait until the next part-time job. The caller turns the wait on
	/// with GameManager.SetIsCheckPartTimeJobTime.
	/// </summary>
	public int partTimeJobChargeMinute
	{
		get { return m_partTimeJobChargeMinute; }
	}
}
