/*
 * Builds the game's data tables at load time. InitXML walks the tables in a fixed order, and
 * LoadRows parses each Resources/XML text asset and returns its root's Row children. Int, Float
 * and RewardList turn attribute strings into numbers with the invariant culture, and each row then
 * becomes a data object passed to a GameManager Add or Set method. Nothing is kept here between
 * tables, since GameManager receives everything. A parse error throws out of InitXML, so the
 * tables after the failing one are not read.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;

/// <summary>
/// Reads the data tables from Resources/XML and hands every row to GameManager. Each file holds
/// one Row element per row, with the fields as attributes.
/// </summary>
public class XMLManager : Singleton<XMLManager>
{
	/// <summary>
	/// This must run before anything reads these tables from GameManager. Calling it again passes
	/// every row a second time, because nothing here checks for an earlier load.
	/// </summary>
	public void InitXML()
	{
		// Fetched once; Singleton's instance creates a GameManager object if the scene has none.
		GameManager gameManager = Singleton<GameManager>.instance;

		// Rows are passed in file order, one GradeData per Row. imgPath stays a string, and every
		// other field must parse as an integer.
		foreach(XmlElement row in LoadRows("GradeData"))
		{
			gameManager.AddGradeData(new GradeData(Int(row, "index"),
			                                       Int(row, "availableWork"),
			                                       Int(row, "experience"),
			                                       Int(row, "workHP"),
			                                       Int(row, "rewardMoney"),
			                                       Int(row, "rewardExp"),
			                                       Int(row, "promotionPercent"),
			                                       Int(row, "severancePay"),
			                                       row.GetAttribute("imgPath"),
			                                       Int(row, "helpMinTime"),
			                                       Int(row, "helpMaxTime"),
			                                       Int(row, "lowRankWorkHP"),
			                                       Int(row, "lowRankWorkAbility"),
			                                       Int(row, "lowRankMinusHPAtAddWork"),
			                                       Int(row, "lowRankTouchHPConsume"),
			                                       Int(row, "lowRankTouchWorkAbility"),
			                                       Int(row, "partTimeJobRewardExp")));
		}

		// Sub-grades are looked up by eSubGrade, so they are handed over in eSubGrade order.
		SortedDictionary<int, SubGradeData> subGradeList = new SortedDictionary<int, SubGradeData>();
		// The keys are the subGrade attribute, so rows with subGrade 3, 1, 2 in the file reach
		// GameManager as 1, 2, 3. A repeated subGrade value makes Add throw ArgumentException.
		foreach(XmlElement row in LoadRows("SubGradeData"))
		{
			subGradeList.Add(Int(row, "subGrade"), new SubGradeData(Int(row, "index"), row.GetAttribute("imgPath"), Int(row, "checkNum"), Int(row, "percent"), row.GetAttribute("reward")));
		}
		foreach(SubGradeData data in subGradeList.Values)
		{
			gameManager.AddSubGradeData(data);
		}

		// percent, increasedPercent and maxPercent go through Float, so a value like 12.5 is read
		// the same on any device locale.
		foreach(XmlElement row in LoadRows("RetirementData"))
		{
			gameManager.AddRetirementData(new RetirementData(Int(row, "index"), Float(row, "percent"), Float(row, "increasedPercent"), Float(row, "maxPercent")));
		}

		// Both reward attributes are read by RewardList, so an empty attribute gives an empty
		// dictionary rather than an error.
		foreach(XmlElement row in LoadRows("AdventureData"))
		{
			gameManager.AddAdventureData(new AdventureData(Int(row, "index"), Int(row, "retirementIndex"), Int(row, "requireMoney"), RewardList(row, "successReward"), RewardList(row, "failReward")));
		}

		foreach(XmlElement row in LoadRows("EventStoryData"))
		{
			gameManager.AddEventStoryData(new EventStoryData(Int(row, "index"), Int(row, "rankType"), Int(row, "randomQuestioner"), RewardList(row, "okReward"), RewardList(row, "cancelReward")));
		}

		foreach(XmlElement row in LoadRows("OpeningStory"))
		{
			gameManager.AddOpeningStoryData(new OpeningStory(Int(row, "index")));
		}

		foreach(XmlElement row in LoadRows("TutorialTextData"))
		{
			gameManager.AddTutorialTextData(new TutorialTextData(Int(row, "index")));
		}

		foreach(XmlElement row in LoadRows("LicenceTextData"))
		{
			// bool.Parse takes true or false in any letter case and throws on anything else,
			// including a missing isTitle.
			gameManager.AddLicenceTextData(new LicenceTextData(Int(row, "index"), row.GetAttribute("text"), bool.Parse(row.GetAttribute("isTitle")), Int(row, "group")));
		}

		foreach(XmlElement row in LoadRows("ShopItemData"))
		{
			gameManager.AddShopItemData(new ShopItemData(Int(row, "index"), row.GetAttribute("id"), row.GetAttribute("priceStr"), Int(row, "changeMoney")));
		}

		foreach(XmlElement row in LoadRows("UpgradeWorkData"))
		{
			gameManager.AddUpgradeWorkData(new UpgradeWorkData(Int(row, "index"), Int(row, "type"), Int(row, "price"), Int(row, "upgradeWorkAbility"), Int(row, "upgradeTouchWorkAbility"), Int(row, "reducedHelpMaxTime")));
		}

		foreach(XmlElement row in LoadRows("UpgradeTalkingData"))
		{
			gameManager.AddUpgradeTalkingData(new UpgradeTalkingData(Int(row, "index"), Int(row, "type"), Int(row, "price"), Float(row, "upgradePromotionPercent"), Int(row, "upgradeAddMoney"), Int(row, "upgradeAddExp"), Int(row, "upgradeLowRankWorkAbility")));
		}

		foreach(XmlElement row in LoadRows("UpgradeHPData"))
		{
			gameManager.AddUpgradeHPData(new UpgradeHPData(Int(row, "index"), Int(row, "type"), Int(row, "price"), Int(row, "upgradeHP"), Int(row, "upgradeHPChargeQuantity")));
		}

		foreach(XmlElement row in LoadRows("UpgradeLeaderShipData"))
		{
			gameManager.AddUpgradeLeaderShipData(new UpgradeLeaderShipData(Int(row, "index"), Int(row, "type"), Int(row, "price"), Int(row, "upgradeLeaderShipHP"), Int(row, "upgradeLeaderShipMoney"), Int(row, "upgradeLeaderShipExp")));
		}

		// Each Row present is passed to SetInitPlayerData in file order. hpChargingTime and
		// increasedPromotionPercent are the only fractional fields here.
		foreach(XmlElement row in LoadRows("InitPlayerData"))
		{
			gameManager.SetInitPlayerData(new InitPlayerData(Int(row, "level"),
			                                                 Int(row, "grade"),
			                                                 Int(row, "money"),
			                                                 Int(row, "experience"),
			                                                 Int(row, "hp"),
			                                                 Float(row, "hpChargingTime"),
			                                                 Int(row, "hpChargeQuantity"),
			                                                 Int(row, "workSpeed"),
			                                                 Int(row, "workAbility"),
			                                                 Int(row, "touchWorkAbility"),
			                                                 Int(row, "touchHPConsume"),
			                                                 Int(row, "numOfPossibleAdventure"),
			                                                 Float(row, "increasedPromotionPercent")));
		}

		// eventStoryPercent and feverTimePercent are read with Float; the other thirteen fields
		// are integers.
		foreach(XmlElement row in LoadRows("EtcData"))
		{
			gameManager.SetEtcData(new EtcData(Int(row, "eventStoryCheckNum"),
			                                   Float(row, "eventStoryPercent"),
			                                   Int(row, "feverTimeCheckNum"),
			                                   Float(row, "feverTimePercent"),
			                                   Int(row, "contractEmployeeFailCount"),
			                                   Int(row, "promotionFailCount"),
			                                   Int(row, "lowRankEmployeeAngerCheckNum"),
			                                   Int(row, "skipOpeningNum"),
			                                   Int(row, "addPromotionPercentAtClassType"),
			                                   Int(row, "partTimeJobRewardMin"),
			                                   Int(row, "partTimeJobRewardMax"),
			                                   Int(row, "longTimeNoSeeHour"),
			                                   Int(row, "adventureChargeMinute"),
			                                   Int(row, "adventureADChargeMinute"),
			                                   Int(row, "partTimeJobChargeMinute")));
		}
	}

	/// <summary>
	/// Only direct children of the root named Row are returned, whatever the root is called, so
	/// &lt;Table&gt;&lt;Row/&gt;&lt;Row/&gt;&lt;/Table&gt; yields two rows. A missing asset leaves
	/// textAsset null and the next line throws, and malformed XML makes LoadXml throw XmlException.
	/// </summary>
	private XmlNodeList LoadRows(string tableName)
	{
		TextAsset textAsset = Resources.Load("XML/" + tableName) as TextAsset;
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(textAsset.text);
		return doc.DocumentElement.SelectNodes("Row");
	}

	/// <summary>
	/// A missing attribute reads as an empty string, which int.Parse rejects. A leading sign and
	/// surrounding spaces pass, but a group separator, as in 1,000, does not.
	/// </summary>
	private int Int(XmlElement row, string name)
	{
		return int.Parse(row.GetAttribute(name), CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The invariant culture fixes the decimal point, so 0.5 is one half even where the device
	/// locale writes 0,5.
	/// </summary>
	private float Float(XmlElement row, string name)
	{
		return float.Parse(row.GetAttribute(name), CultureInfo.InvariantCulture);
	}

	// Comma-separated type=value pairs, e.g. "2=300,16=5", read as SubGradeData reads its rewards.
	private Dictionary<int, float> RewardList(XmlElement row, string name)
	{
		Dictionary<int, float> rewardList = new Dictionary<int, float>();

		foreach(string item in row.GetAttribute(name).Split(','))
		{
			string[] pair = item.Split('=');

			// An entry without '=' is skipped, so "1=0.5,,3" gives only key 1 with 0.5.
			if(pair.Length <= 1)
			{
				continue;
			}

			// pair[2] and beyond are ignored, so 1=2=3 maps 1 to 2; a repeated type makes Add
			// throw.
			rewardList.Add(int.Parse(pair[0], CultureInfo.InvariantCulture), float.Parse(pair[1], CultureInfo.InvariantCulture));
		}

		return rewardList;
	}
}
