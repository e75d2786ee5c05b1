/*
 * Holds one player's mutable state. That state is counters, resources and stats, and many stats
 * are derived by summing 1-based upgrade tables from GameManager onto base values. The constructor
 * restores saved counters, and its Reset*DataValues helpers rebuild the derived stats. The same
 * helpers run again on promotion (AddGrade) and at game over (ResetAtGameOver). The call order
 * matters: the HP reset assigns maxHP and the leadership reset adds onto it, and the class-type
 * promotion bonus is additive, so it goes last after a rebase. The Add* counters for money,
 * interviews, retirements, adventures and part-time jobs clear achievements once fixed thresholds
 * are reached.
 */
using UnityEngine;

public class PlayerInfo {
	private int m_level;
	private int m_grade;
	private int m_highScoreGrade;
	private int m_money;
	private int m_highMoney;
	private int m_experience;
	private int m_hp;
	private int m_maxHP;
	private float m_hpChargingTime;
	private int m_hpChargeQuantity;

	private int m_currWorkCount;
	private int m_workSpeed;
	private int m_workAbility;
	private int m_availableWorkCount;
	/// <summary>
	/// Kept as a float so AddProcessingWorkCount can add fractions. It is read through the rounding
	/// processingWorkCount getter.
	/// </summary>
	private float m_processingWorkCount;
	private int m_TotalWorkCount;

	private int m_numOfPossibleAdventure;

	private float m_promotionPercent;
	private float m_increasedPromotionPercent;

	private int m_upgradeAdventureCount;
	private int m_upgradeWorkCount;
	private int m_upgradeTalingCount;
	private int m_upgradeHPCount;
	private int m_upgradeLeaderShipCount;

	private int m_upgradeAddMoney;
	private int m_upgradeAddExp;
	private int m_upgradeLowRankAddMoney;
	private int m_upgradeLowRankAddExp;
	private int m_upgradeLowRankWorkAbility;

	private int m_touchWorkAbility;
	private int m_touchHPConsume;

	private int m_promotionFailCount;

	private int m_positiveAnswerCount;
	private int m_totalPositiveAnswerCount;
	
	private int m_negativeAnswerCount;
	private int m_totalNegativeAnswerCount;

	/// <summary>
	/// Summed from work upgrades; GradeData.helpMaxTime subtracts it from the grade's stored value.
	/// </summary>
	private int m_minusHelpMaxTime;

	private int m_interviewFailCount;
	private int m_retirementCount;
	private int m_adventureCount;
	private int m_partTimeJobCount;

	private int m_totalAdventureSuccessCount;
	private int m_totalAdventureFailCount;

	private eSubGrade m_subGrade;


	/// <summary>
	/// maxHP, hpChargeQuantity, workAbility, touchWorkAbility and the add-money, add-exp and
	/// low-rank bonuses are not passed in; they are rebuilt below from the upgrade counts. This
	/// needs GameManager and its upgrade tables to be ready. The saved promotionPercent is kept as
	/// given.
	/// </summary>
	public PlayerInfo(int level, 
	                  int grade, 
	                  int money, 
	                  int highMoney, 
	                  int experience, 
	                  int hp, 
	                  float hpChargingTime,
	                  int currWorkCount,
	                  int workSpeed,
	                  int availableWorkCount,
	                  int totalWorkCount,
	                  int processingWorkCount,
	                  int numOfPossibleAdventure,
	                  float promotionPercent,
	                  float increasedPromotionPercent,
	                  int upgradeAdventureCount,
	                  int upgradeWorkCount,
	                  int upgradeTalingCount,
	                  int upgradeHPCount,
	                  int upgradeLeaderShipCount,
	                  int highScoreGrade,
	                  int touchHPConsume,
	                  int promotionFailCount,
	                  int positiveAnswerCount,
	                  int totalPositiveAnswerCount,
	                  int negativeAnswerCount,
	                  int totalNegativeAnswerCount,
	                  int minusHelpMaxTime,
	                  int interviewFailCount,
	                  int retirementCount,
	                  int adventureCount,
	                  int partTimeJobCount,
					  int totalAdventureSuccessCount,
					  int totalAdventureFailCount,
					  int subGrade
	                  )
	{
		m_level = level;
		m_grade = grade;
		m_money = money;
		m_highMoney = highMoney;
		m_experience = experience;
		m_hp = hp;
		m_hpChargingTime = hpChargingTime;
		m_currWorkCount = currWorkCount;
		m_workSpeed = workSpeed;
		m_availableWorkCount = availableWorkCount;
		m_processingWorkCount = processingWorkCount;
		m_TotalWorkCount = totalWorkCount;
		m_numOfPossibleAdventure = numOfPossibleAdventure;
		m_promotionPercent = promotionPercent;
		m_increasedPromotionPercent = increasedPromotionPercent;
		m_upgradeAdventureCount = upgradeAdventureCount;
		m_upgradeWorkCount = upgradeWorkCount;
		m_upgradeTalingCount = upgradeTalingCount;
		m_upgradeHPCount = upgradeHPCount;
		m_upgradeLeaderShipCount = upgradeLeaderShipCount;
		m_highScoreGrade = highScoreGrade;
		m_touchHPConsume = touchHPConsume;
		m_promotionFailCount = promotionFailCount;
		m_positiveAnswerCount = positiveAnswerCount;
		m_totalPositiveAnswerCount = totalPositiveAnswerCount;
		m_negativeAnswerCount = negativeAnswerCount;
		m_totalNegativeAnswerCount = totalNegativeAnswerCount;
		m_minusHelpMaxTime = minusHelpMaxTime;
		m_interviewFailCount = interviewFailCount;
		m_retirementCount = retirementCount;
		m_adventureCount = adventureCount;
		m_partTimeJobCount = partTimeJobCount;
		m_totalAdventureSuccessCount = totalAdventureSuccessCount;
		m_totalAdventureFailCount = totalAdventureFailCount;
		// The saved int is cast straight to the enum with no range check.
		m_subGrade = (eSubGrade)subGrade;

		// Upgrade tables are indexed from 1, so a talking count of 3 sums levels 1, 2 and 3. Only
		// the money, exp and low-rank bonuses are rebuilt here; promotion percent is not touched.
		m_upgradeAddMoney = 0;
		m_upgradeAddExp = 0;
		m_upgradeLowRankWorkAbility = 0;
		for(int i = 0 ; i < m_upgradeTalingCount ; i++) {
			UpgradeTalkingData talkData = Singleton<GameManager>.instance.GetUpgradeTalkingData(i + 1);
			m_upgradeAddMoney += talkData.upgradeAddMoney;
			m_upgradeAddExp += talkData.upgradeAddExp;
			m_upgradeLowRankWorkAbility += talkData.upgradeLowRankWorkAbility;
		}

		// The HP reset must precede the leadership reset. The HP reset assigns maxHP, and the
		// leadership reset adds its HP bonus on top, so swapping them would wipe the leadership
		// bonus.
		ResetUpgradeWorkDataValues();
		ResetUpgradeHPDataValues();
		ResetUpgradeLeaderShipDataValues();
	}


	public int level
	{
		get { return m_level; }
	}
	
	public int grade
	{
		get { return m_grade; }
	}

	public int highScoreGrade
	{
		get { return m_highScoreGrade; }
	}
	
	public int money
	{
		get { return m_money; }
	}

	public int highMoney
	{
		get { return m_highMoney; }
	}
	
	public int experience
	{
		get { return m_experience; }
	}

	public int hp
	{
		get { return m_hp; }
	}

	public int maxHP
	{
		get { return m_maxHP; }
	}

	public float hpChargingTime
	{
		get { return m_hpChargingTime; }
	}
	
	public int hpChargeQuantity
	{
		get { return m_hpChargeQuantity; }
	}

	public int currWorkCount
	{
		get { return m_currWorkCount; }
	}

	public int workSpeed
	{
		get { return m_workSpeed; }
	}

	public int workAbility
	{
		get { return m_workAbility; }
	}

	public int availableWorkCount
	{
		get { return m_availableWorkCount; }
	}

	public int processingWorkCount
	{
		get 
		{ 
			// Truncates the float count, but rounds up when two conditions both hold. The
			// fractional part must exceed 0.1, and the whole part must be a multiple of 5,
			// including 0. For example, 5.3 gives 6, 10.5 gives 11, 0.5 gives 1, 7.3 gives 7 and
			// 5.05 gives 5.
			if(m_processingWorkCount - 0.1f > (int)m_processingWorkCount)
			{

				if((int)m_processingWorkCount % 5 == 0)
				{
					return (int)m_processingWorkCount + 1;
				}

				return (int)m_processingWorkCount;
			}

			return (int)m_processingWorkCount;
		}
	}

	public int totalWorkCount
	{
		get { return m_TotalWorkCount; }
	}

	public int numOfPossibleAdventure
	{
		get { return m_numOfPossibleAdventure; }
	}

	public float promotionPercent
	{
		get { return m_promotionPercent; }
	}
	
	public float increasedPromotionPercent
	{
		get { return m_increasedPromotionPercent; }
	}

	public int upgradeAdventureCount
	{
		get { return m_upgradeAdventureCount; }
	}

	public int upgradeWorkCount
	{
		get { return m_upgradeWorkCount; }
	}

	public int upgradeTalingCount
	{
		get { return m_upgradeTalingCount; }
	}

	public int upgradeHPCount
	{
		get { return m_upgradeHPCount; }
	}

	public int upgradeLeaderShipCount
	{
		get { return m_upgradeLeaderShipCount; }
	}

	public int upgradeAddMoney
	{
		get { return m_upgradeAddMoney; }
	}
	
	public int upgradeAddExp
	{
		get { return m_upgradeAddExp; }
	}

	public int upgradeLowRankAddMoney
	{
		get { return m_upgradeLowRankAddMoney; }
	}
	
	public int upgradeLowRankAddExp
	{
		get { return m_upgradeLowRankAddExp; }
	}

	public int upgradeLowRankWorkAbility
	{
		get { return m_upgradeLowRankWorkAbility; }
	}

	public int touchWorkAbility
	{
		get { return m_touchWorkAbility; }
	}

	public int touchHPConsume
	{
		get { return m_touchHPConsume; }
	}

	public int promotionFailCount
	{
		get { return m_promotionFailCount; }
	}

	public int positiveAnswerCount
	{
		get { return m_positiveAnswerCount; }
	}

	public int totalPositiveAnswerCount
	{
		get { return m_totalPositiveAnswerCount; }
	}

	public int negativeAnswerCount
	{
		get { return m_negativeAnswerCount; }
	}
	
	public int totalNegativeAnswerCount
	{
		get { return m_totalNegativeAnswerCount; }
	}

	public int minusHelpMaxTime
	{
		get { return m_minusHelpMaxTime; }
	}

	public int interviewFailCount
	{
		get { return m_interviewFailCount; }
	}

	public int retirementCount
	{
		get { return m_retirementCount; }
	}

	public int adventureCount
	{
		get { return m_adventureCount; }
	}

	public int partTimeJobCount
	{
		get { return m_partTimeJobCount; }
	}

	public int totalAdventureSuccessCount
	{
		get { return m_totalAdventureSuccessCount; }
	}

	public int totalAdventureFailCount
	{
		get { return m_totalAdventureFailCount; }
	}

	public eSubGrade subGrade
	{
		get { return m_subGrade; }
	}
	
	public void AddLevel(int value)
	{
		m_level += value;
	}

	/// <summary>
	/// The grade is changed before the grade data is fetched. Experience, processing count and
	/// available work are set for the new grade, and the high-score grade is raised if beaten.
	/// </summary>
	public void AddGrade(int value)
	{
		m_grade += value;

		GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();

		m_experience = 0;
		m_availableWorkCount = gradeData.availableWork;
		m_processingWorkCount = 0f;

		if(m_grade > m_highScoreGrade)
		{
			m_highScoreGrade = m_grade;
		}

		// The talking reset rebases promotion percent to the grade's value plus upgrade and
		// retirement bonuses. The class-type bonus is added once, after that rebase.
		ResetUpgradeTalkingDataValues();
		ResetUpgradeWorkDataValues();
		ResetUpgradeHPDataValues();
		ResetUpgradeLeaderShipDataValues();
		ResetPromotionFailCount();
		ResetNegativeAnswerCount();
		AddPromotionPercentAtClassType();

		Singleton<GameManager>.instance.SetIsNoMoneyToPromotion(false);
	}

	/// <summary>
	/// Builds localization keys as "GradeName" plus a two-digit number, so grade 3 looks up
	/// "GradeName03". With a sub-grade, the sub-grade's own index is formatted the same way and
	/// placed before the grade name, separated by a space.
	/// </summary>
	public string GetMyGradeName()
	{
		string ret = string.Empty;
		
		if(subGrade == eSubGrade.None)
		{
			ret = Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", grade));
		}
		else
		{
			SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(subGrade);
			ret = Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", subGradeData.index));
			ret += " " + Singleton<LocalizeManager>.instance.Get(string.Format("GradeName{0:00}", grade));	
		}

		return ret;
	}

	/// <summary>
	/// Starts from the grade's base pay. It adds the base once more if double pay was bought, and
	/// once more for a SeverancePayDouble reward key. Dictionary keys are unique, so that reward
	/// counts at most once. A base of 100 with both gives 300.
	/// </summary>
	public int GetMySeverancePay()
	{
		GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
		int value = gradeData.severancePay;
		int ret = value;

		if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
		{
			ret += value;
		}

		SubGradeData subGradeData =  Singleton<GameManager>.instance.GetCurrSubGradeData();
		if(subGradeData != null)
		{
			foreach(int key in subGradeData.rewardList.Keys)
			{
				if(key == (int)eSubGradeRewardType.SeverancePayDouble)
				{
					ret += value;
				}
			}
		}

		return ret;
	}

	/// <summary>
	/// Rebuilds promotion percent from scratch. It takes the grade value, adds talking upgrade
	/// bonuses and the retirement bonus, applies sub-grade up/down rewards, then adds the
	/// class-type bonus.
	/// </summary>
	public void ResetPromotionPercent()
	{
		GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
		m_promotionPercent = gradeData.promotionPercent;
		
		for(int i = 0 ; i < m_upgradeTalingCount ; i++) {
			UpgradeTalkingData talkData = Singleton<GameManager>.instance.GetUpgradeTalkingData(i + 1);
			m_promotionPercent += talkData.upgradePromotionPercent;
		}
		
		int retListCnt = Singleton<GameManager>.instance.GetMyRetirementListCount();
		int maxListCnt = Singleton<GameManager>.instance.retirementDataList.Count - 1;
		// The retirement bonus is the share of the retirement list reached, scaled to 10 and
		// truncated. For example, 3 out of a maximum of 6 gives 0.5, which adds 5.
		float percent = (float)retListCnt / (float)maxListCnt;
		
		m_promotionPercent += (int)(percent * 10);

		if((int)Singleton<GameManager>.instance.myPlayerInfo.subGrade > (int)eSubGrade.None)
		{
			SubGradeData subGradeData = Singleton<GameManager>.instance.GetCurrSubGradeData();
			System.Collections.Generic.Dictionary<int, float> rewardListDict = subGradeData.rewardList;
			foreach(int key in rewardListDict.Keys)
			{
				float value = rewardListDict[key];
				switch((eSubGradeRewardType)key)
				{
					case eSubGradeRewardType.PromotionPercentUp:
						m_promotionPercent += value;
						break;
					case eSubGradeRewardType.PromotionPercentDown:
						m_promotionPercent -= value;
						break;
				}
			}
		}

		AddPromotionPercentAtClassType();
	}

	/// <summary>
	/// Rebases promotion percent the same way as ResetPromotionPercent, but without sub-grade
	/// rewards or the class bonus; callers add the class bonus afterwards. It also rebuilds the
	/// money, exp and low-rank work bonuses from the talking levels.
	/// </summary>
	private void ResetUpgradeTalkingDataValues()
	{
		GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
		m_promotionPercent = gradeData.promotionPercent;

		m_upgradeAddMoney = 0;
		m_upgradeAddExp = 0;
		m_upgradeLowRankWorkAbility = 0;

		for(int i = 0 ; i < m_upgradeTalingCount ; i++) {
			UpgradeTalkingData talkData = Singleton<GameManager>.instance.GetUpgradeTalkingData(i + 1);
			m_promotionPercent += talkData.upgradePromotionPercent;
			m_upgradeAddMoney += talkData.upgradeAddMoney;
			m_upgradeAddExp += talkData.upgradeAddExp;
			m_upgradeLowRankWorkAbility += talkData.upgradeLowRankWorkAbility;
		}
		
		int retListCnt = Singleton<GameManager>.instance.GetMyRetirementListCount();
		int maxListCnt = Singleton<GameManager>.instance.retirementDataList.Count - 1;
		float percent = (float)retListCnt / (float)maxListCnt;

		m_promotionPercent += (int)(percent * 10);
	}
	
	/// <summary>
	/// Rebuilds work ability, touch work ability and the help-time reduction. Each starts from the
	/// initial player data, then upgrade levels 1 through the work upgrade count are added.
	/// </summary>
	private void ResetUpgradeWorkDataValues()
	{
		InitPlayerData initPlayerData = Singleton<GameManager>.instance.initPlayerData;

		m_workAbility = initPlayerData.workAbility;
		m_touchWorkAbility = initPlayerData.touchWorkAbility;
		m_minusHelpMaxTime = 0;

		for(int i = 0 ; i < m_upgradeWorkCount ; i++) {
			UpgradeWorkData workData = Singleton<GameManager>.instance.GetUpgradeWorkData(i + 1);
			m_workAbility += workData.upgradeWorkAbility;
			m_touchWorkAbility += workData.upgradeTouchWorkAbility;
			m_minusHelpMaxTime += workData.reducedHelpMaxTime;
		}
	}
	
	/// <summary>
	/// Assigns maxHP and charge quantity from initial data plus HP upgrades. The leadership reset
	/// relies on this having run first.
	/// </summary>
	private void ResetUpgradeHPDataValues()
	{
		InitPlayerData initPlayerData = Singleton<GameManager>.instance.initPlayerData;
		
		m_maxHP = initPlayerData.hp;
		m_hpChargeQuantity = initPlayerData.hpChargeQuantity;

		for(int i = 0 ; i < m_upgradeHPCount ; i++) {
			UpgradeHPData hpData = Singleton<GameManager>.instance.GetUpgradeHPData(i + 1);
			m_maxHP += hpData.upgradeHP;
			m_hpChargeQuantity += hpData.upgradeHPChargeQuantity;
		}
	}

	/// <summary>
	/// Adds leadership HP onto whatever maxHP already holds, without resetting it. It only gives
	/// the right total straight after ResetUpgradeHPDataValues; the low-rank money and exp bonuses
	/// are reset here.
	/// </summary>
	private void ResetUpgradeLeaderShipDataValues()
	{
		m_upgradeLowRankAddMoney = 0;
		m_upgradeLowRankAddExp = 0;
		
		for(int i = 0 ; i < m_upgradeLeaderShipCount ; i++) {
			UpgradeLeaderShipData leaderData = Singleton<GameManager>.instance.GetUpgradeLeaderShipData(i + 1);
			m_maxHP += leaderData.upgradeLeaderShipHP;
			m_upgradeLowRankAddMoney += leaderData.upgradeLeaderShipMoney;
			m_upgradeLowRankAddExp += leaderData.upgradeLeaderShipExp;
		}
	}

	/// <summary>
	/// Adds addPercent once for each i from 1 up to, but not including, the class value. Class 1
	/// adds nothing, class 3 adds it twice, and any value outside 1 to 5 adds it five times. The
	/// bonus is additive, so callers rebase promotion percent first.
	/// </summary>
	private void AddPromotionPercentAtClassType()
	{
		int addPercent = Singleton<GameManager>.instance.etcData.addPromotionPercentAtClassType;
		eCharacterClassType classType = Singleton<GameManager>.instance.GetCharacterClassType();
		for(int i = 1 ; i < 6 ; i++)
		{
			if((int)classType == i)
			{
				break;
			}
			else
			{
				m_promotionPercent += addPercent;
			}
		}
	}

	
	/// <summary>
	/// Thresholds are checked from largest to smallest and all of them are evaluated. A jump past
	/// 1,000,000 therefore clears the three lower money achievements too, and each call above a
	/// threshold clears it again.
	/// </summary>
	public void AddMoney(int value)
	{
		m_money += value;

		if(m_money >= 10000000)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_earn_money4", true);
		}
		if(m_money >= 1000000)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_earn_money3", true);
		}
		if(m_money >= 100000)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_earn_money2", true);
		}
		if(m_money >= 10000)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_earn_money1", true);
		}
	}

	public void SetHighMoney(int value)
	{
		m_highMoney = value;
	}
	
	/// <summary>
	/// The balance floors at zero.
	/// </summary>
	public void MinusMoney(int value)
	{
		m_money -= value;
		
		if(m_money < 0)
		{
			m_money = 0;
		}
	}

	/// <summary>
	/// Returns 0 while the no-money-to-promotion flag is set. The SalaryThief sub-grade adds 1 per
	/// work item: a reward of 10, an upgrade bonus of 2 and 3 items give 36, or 39 as SalaryThief.
	/// </summary>
	public int GetCalculateMoney(int workCount, int rewardMoney)
	{
		if(Singleton<GameManager>.instance.isNoMoneyToPromotion) {
			return 0;
		}

		if(Singleton<GameManager>.instance.myPlayerInfo.subGrade == eSubGrade.SalaryThief)
		{
			return (rewardMoney + m_upgradeAddMoney + 1) * workCount;
		}
		
		return (rewardMoney + m_upgradeAddMoney) * workCount;
	}

	/// <summary>
	/// The talking upgrade exp bonus is added per item; rewardExp 5, bonus 1 and 4 items give 24.
	/// </summary>
	public int GetCalculateExp(int workCount, int rewardExp)
	{
		return (rewardExp + m_upgradeAddExp) * workCount;
	}

	public void AddExp(int value)
	{
		m_experience += value;
	}

	public void ResetExp()
	{
		m_experience = 0;
	}
	
	public void AddMaxHP(int value)
	{
		m_maxHP += value;
	}
	
	public void ResetHP()
	{
		m_hp = m_maxHP;
	}
	
	/// <summary>
	/// Capped at maxHP; there is no lower clamp if value is negative.
	/// </summary>
	public void AddHP(int value)
	{
		m_hp += value;
		
		if(m_hp > m_maxHP)
		{
			m_hp = m_maxHP;
		}
	}

	public void MinusHP(int value)
	{
		// HP floors at zero.
		m_hp -= value;
		
		if(m_hp < 0)
		{
			m_hp = 0;
		}
	}
	
	public void AddHPChargeQuantity(int value)
	{
		m_hpChargeQuantity += value;
	}
	
	public void AddWork(int value)
	{
		m_currWorkCount += value;
	}

	/// <summary>
	/// The processing and total counts grow by the full value even when the current count is
	/// clamped. Current 2 minus 5 gives 0, while both other counts grow by 5.
	/// </summary>
	public void RemoveWork(int value)
	{
		m_currWorkCount -= value;
		
		if(m_currWorkCount < 0)
		{
			m_currWorkCount = 0;
		}

		AddProcessingWorkCount(value);
		AddTotalWorkCount(value);
	}

	public void ResetCurrWorkCount()
	{
		m_currWorkCount = 0;
	}

	public void SetCurrWorkCount(int value)
	{
		m_currWorkCount = value;
	}
	
	public void AddWorkAbility(int value)
	{
		m_workAbility += value;
	}

	public void AddProcessingWorkCount(float value)
	{
		m_processingWorkCount += value;
	}

	private void AddTotalWorkCount(int value)
	{
		m_TotalWorkCount += value;
	}

	/// <summary>
	/// Level rises by one. Employer drops to Intern, and any other grade drops by two with a floor
	/// of 1, so 4 goes to 2 and 2 goes to 1. The grade changes before the grade data is fetched.
	/// </summary>
	public void ResetAtGameOver()
	{
		m_level = m_level + 1;

		if(m_grade == (int)eGrade.Employer)
		{
			m_grade = (int)eGrade.Intern;
		}
		else
		{
			m_grade = m_grade - 2 < 1 ? 1 : m_grade - 2;
		}

		GradeData gradeData = Singleton<GameManager>.instance.GetMyGradeData();
		InitPlayerData initPlayerData = Singleton<GameManager>.instance.initPlayerData;

		m_experience = initPlayerData.experience;
		m_hpChargingTime = initPlayerData.hpChargingTime;
		m_availableWorkCount = gradeData.availableWork;
		m_processingWorkCount = 0f;
		m_subGrade = eSubGrade.None;

		ResetCurrWorkCount();
		AddNumOfPossibleAdventure(1);
		AddRetirementCount(1);
		ResetPromotionFailCount();
		ResetNegativeAnswerCount();
		ResetUpgradeTalkingDataValues();
		ResetUpgradeWorkDataValues();
		ResetUpgradeHPDataValues();
		ResetUpgradeLeaderShipDataValues();
		AddPromotionPercentAtClassType();
		
		// Set last, because the resets above rebuild maxHP.
		m_hp = m_maxHP;
	}

	public void AddUpgradeAdventureCount(int value)
	{
		m_upgradeAdventureCount += value;
	}

	public void MinusNumOfPossibleAdventure(int value)
	{
		m_numOfPossibleAdventure -= value;
		
		if(m_numOfPossibleAdventure < 0)
		{
			m_numOfPossibleAdventure = 0;
		}
	}

	/// <summary>
	/// Returns unchanged once the count is at or above the initial-data limit.
	/// </summary>
	public void AddNumOfPossibleAdventure(int value)
	{
		if(m_numOfPossibleAdventure >= Singleton<GameManager>.instance.initPlayerData.numOfPossibleAdventure)
		{
			return;
		}

		m_numOfPossibleAdventure += value;
	}

	public void ResetNumOfPossibleAdventure()
	{
		m_numOfPossibleAdventure = Singleton<GameManager>.instance.initPlayerData.numOfPossibleAdventure;
	}

	/// <summary>
	/// This and the following upgrade-count methods change only the counter. The derived stats
	/// follow it at the next rebuild, meaning construction, promotion or game over, unless the
	/// matching Add* bonus method is also called.
	/// </summary>
	public void AddUpgradeWorkCount(int value)
	{
		m_upgradeWorkCount += value;
	}

	public void AddUpgradeTalkingCount(int value)
	{
		m_upgradeTalingCount += value;
	}

	public void AddUpgradeHPCount(int value)
	{
		m_upgradeHPCount += value;
	}

	public void AddLeaderShipCount(int value)
	{
		m_upgradeLeaderShipCount += value;
	}

	public void AddUpgradeAddMoney(int value)
	{
		m_upgradeAddMoney += value;
	}
	
	public void AddUpgradeAddExp(int value)
	{
		m_upgradeAddExp += value;
	}

	public void AddUpgradeLowRankAddMoney(int value)
	{
		m_upgradeLowRankAddMoney += value;
	}
	
	public void AddUpgradeLowRankAddExp(int value)
	{
		m_upgradeLowRankAddExp += value;
	}
	
	public void AddUpgradeLowRankWorkAbility(int value)
	{
		m_upgradeLowRankWorkAbility += value;
	}

	public void AddTouchWorkAbility(int value)
	{
		m_touchWorkAbility += value;
	}

	/// <summary>
	/// Adds the stored increment; MinusPromotionPercent() subtracts the same amount.
	/// </summary>
	public void AddPromotionPercent()
	{
		m_promotionPercent = m_promotionPercent + m_increasedPromotionPercent;
	}

	public void AddPromotionPercent(float value)
	{
		m_promotionPercent = m_promotionPercent + value;
	}

	public void MinusPromotionPercent()
	{
		m_promotionPercent = m_promotionPercent - m_increasedPromotionPercent;
	}
	
	public void MinusPromotionPercent(float value)
	{
		m_promotionPercent = m_promotionPercent - value;
	}

	public void SetPromotionPercent(float value)
	{
		m_promotionPercent = value;
	}

	public void AddPromotionFailCount()
	{
		m_promotionFailCount++;
	}

	public void ResetPromotionFailCount()
	{
		m_promotionFailCount = 0;
	}

	/// <summary>
	/// Raises both the current and lifetime counts; ResetPositiveAnswerCount clears only the
	/// current one. The negative-answer methods follow the same pattern.
	/// </summary>
	public void AddPositiveAnswerCount()
	{
		m_positiveAnswerCount++;
		m_totalPositiveAnswerCount++;
	}

	public void ResetPositiveAnswerCount()
	{
		m_positiveAnswerCount = 0;
	}

	public void AddNegativeAnswerCount()
	{
		m_negativeAnswerCount++;
		m_totalNegativeAnswerCount++;
	}
	
	public void ResetNegativeAnswerCount()
	{
		m_negativeAnswerCount = 0;
	}

	public void AddMinusHelpMaxTime(int value)
	{
		m_minusHelpMaxTime += value;
	}

	/// <summary>
	/// Thresholds of 30, 10 and 5 are all checked, so reaching 30 clears all three interview
	/// achievements.
	/// </summary>
	public void AddInterviewFailCount(int value)
	{
		m_interviewFailCount += value;

		if(m_interviewFailCount >= 30)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_interview_craftsmen", true);
		}
		if(m_interviewFailCount >= 10)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_interview_proficient", true);
		}
		if(m_interviewFailCount >= 5)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_interview_starter", true);
		}
	}

	/// <summary>
	/// Checked at 60, 40, 20 and 10. ResetAtGameOver calls this, so each game over can clear them.
	/// </summary>
	public void AddRetirementCount(int value)
	{
		m_retirementCount += value;

		if(m_retirementCount >= 60)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_retire_king", true);
		}
		if(m_retirementCount >= 40)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_retire_craftsmen", true);
		}
		if(m_retirementCount >= 20)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_retire_proficient", true);
		}
		if(m_retirementCount >= 10)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_retire_starter", true);
		}
	}
	
	/// <summary>
	/// Thresholds of 60, 30 and 10, checked highest first; every threshold met is cleared.
	/// </summary>
	public void AddAdventureCount(int value)
	{
		m_adventureCount += value;

		if(m_adventureCount >= 60)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_adventure_craftsmen", true);
		}
		if(m_adventureCount >= 30)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_adventure_proficient", true);
		}
		if(m_adventureCount >= 10)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_adventure_starter", true);
		}
	}

	public void AddPartTimeJobCount(int value)
	{
		m_partTimeJobCount += value;

		if(m_partTimeJobCount >= 60)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_parttimejob_craftsmen", true);
		}
		if(m_partTimeJobCount >= 30)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_parttimejob_proficient", true);
		}
		if(m_partTimeJobCount >= 10)
		{
			Singleton<GameManager>.instance.SetAchievementClear("achievement_parttimejob_starter", true);
		}
	}

	public void AddTotalAdventureSuccessCount(int value)
	{
		m_totalAdventureSuccessCount += value;
	}

	public void AddTotalAdventureFailCount(int value)
	{
		m_totalAdventureFailCount += value;
	}

	/// <summary>
	/// Promotion percent is not recomputed here. Sub-grade rewards only affect it when
	/// ResetPromotionPercent next runs.
	/// </summary>
	public void SetSubGrade(eSubGrade value)
	{
		m_subGrade = value;
	}
}
