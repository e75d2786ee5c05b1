/*
 * Builds a scrolling list of upgrades for one of five categories and handles buying them with
 * in-game money. Init picks the category, fills the grid through the matching Add method, and
 * RefreshUpgradeViewItems enables items up to the player's purchase count for that category and
 * marks the earlier ones complete. A click stores the item's data index in m_selectedIndex and
 * opens a CommonPopup that either confirms the price or reports the shortfall. The matching
 * OnClickBuy method later reads that stored index, so it must not change in between. Each purchase
 * deducts money, applies the stat, calls the refresh callback, saves locally and, when online and
 * signed in, uploads a Google Play saved-game snapshot.
 */
using System;
using System.Collections;

using UnityEngine;

using System.Collections.Generic;


public class UpgradeViewPopup : UIBase
{
	public UIGrid grid;
	public UIPanel scrollViewPanel;
	public UIScrollView scrollView;

	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel moneyLabel;

	public GameObject scrollViewItem;

	/// <summary>
	/// Set only by the shortfall popup's shop button and read when that popup closes, so closing
	/// the popup any other way does not open the shop.
	/// </summary>
	private bool m_isClickLackOfMoneyPopup = false;

	/// <summary>
	/// Holds the data index passed to the clicked item's Init, not its position in m_itemList; the
	/// click and buy handlers look table rows up by it.
	/// </summary>
	private int m_selectedIndex = 0;

	/// <summary>
	/// Items in display order; RefreshUpgradeViewItems compares each item's position here against
	/// the category's purchase count.
	/// </summary>
	private List<UpgradeViewItem> m_itemList = new List<UpgradeViewItem>();

	/// <summary>
	/// Supplied by whoever opens this popup; called after every purchase and from the shop's
	/// refresh callback, and skipped when null.
	/// </summary>
	private Action m_refreshAction;

	public void Start()
	{
		// Plays the open sound and puts the scroll view back at its start position.
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		scrollView.ResetPosition();
	}

	public void Init(eUpgradeButtonType type, Action refreshAction) 
	{
		m_refreshAction = refreshAction;
		// Cleared so a purchase confirmed after reopening never uses an index from an earlier
		// category.
		m_selectedIndex = 0;

		// Emptied before the Add method fills it, so the later refresh only walks items of the
		// chosen category.
		m_itemList.Clear ();

		RefreshMoneyLabel ();

		// Each case sets both title labels to the same localized text and fills the grid; an enum
		// value not listed leaves the titles and the grid untouched.
		switch(type)
		{
		case eUpgradeButtonType.Adventure:
			titleLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeAdventure");
			titleShadowLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeAdventure");

			AddAdventureItems();
			break;
		case eUpgradeButtonType.Work:
			titleLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeWork");
			titleShadowLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeWork");

			AddWorkItems();
			break;
		case eUpgradeButtonType.Talking:
			titleLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeTalking");
			titleShadowLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeTalking");

			AddTalkingItems();
			break;
		case eUpgradeButtonType.Health:
			titleLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeHP");
			titleShadowLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeHP");

			AddHealthItems();
			break;
		case eUpgradeButtonType.LeaderShip:
			titleLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeLeaderShip");
			titleShadowLabel.text = Singleton<LocalizeManager>.instance.Get("UpgradeLeaderShip");

			AddLeaderShipItems();
			break;
		}

		// Runs after the grid is filled so the clip region is re-centred for the new content.
		SetScrollViewSize ();
	}

	void RefreshMoneyLabel()
	{
		// Shows the player's money at the time of the call; purchases and the shop callback call
		// this again.
		moneyLabel.text = Singleton<GameManager>.instance.myPlayerInfo.money.ToString();
	}

	/// <summary>
	/// Unlocks items by list position: with compareIndex 2, positions 0, 1 and 2 are enabled and
	/// positions 0 and 1 are marked complete, so position 2 is the next one to buy and positions 3
	/// onward stay disabled. Each purchase raises the count by one and moves that frontier one item
	/// down.
	/// </summary>
	void RefreshUpgradeViewItems(int compareIndex)
	{
		for(int i=0; i<m_itemList.Count; ++i)
		{
			UpgradeViewItem upgradeViewItem = m_itemList[i];
			// A null entry or a missing player info skips that item and leaves its current state
			// as it was.
			if(upgradeViewItem == null) continue;

			if(Singleton<GameManager>.instance.myPlayerInfo == null) continue;

			if(i <= compareIndex)
			{
				upgradeViewItem.SetEnable(true);
			}
			else
			{
				upgradeViewItem.SetEnable(false);
			}

			upgradeViewItem.SetComplete((i+1) <= compareIndex);
		}

		RefreshMoneyLabel();
	}

	void AddAdventureItems()
	{
		// 좌우우좌/좌우우좌/좌우좌우
		int directionIndex = UnityEngine.Random.Range(0, 4);

		// Items are added in the dictionary's enumeration order, and that order decides which
		// positions RefreshUpgradeViewItems enables.
		Dictionary<int, AdventureData> adventureDataList = Singleton<GameManager>.instance.adventureDataList;

		foreach(AdventureData adventureData in adventureDataList.Values)
		{
			// If the clone or its UpgradeViewItem component is missing, the row is skipped, which
			// shifts the list positions of every later row by one.
			GameObject itemGo = GameObject.Instantiate (scrollViewItem) as GameObject;
			if (itemGo == null) {
				continue;
			}

			UpgradeViewItem upgradeViewItem = itemGo.GetComponent<UpgradeViewItem> ();
			if (upgradeViewItem == null) {
				continue;
			}

			// The title key uses the index with two digits, so index 3 reads "AdventureTitle03";
			// the item reports its index and type back through OnClickUpgradeViewItem.
			upgradeViewItem.Init (adventureData.index, directionIndex, eUpgradeButtonType.Adventure, Singleton<LocalizeManager>.instance.Get(string.Format("AdventureTitle{0:00}", adventureData.index)), adventureData.requireMoney.ToString(), OnClickUpgradeViewItem);
			// Setting transform.parent keeps the world scale, so the local scale is reset to 1 to
			// let the item take the grid's scale.
			upgradeViewItem.transform.parent = grid.transform;
			upgradeViewItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			m_itemList.Add(upgradeViewItem);
		}

		// Enables items up to the number of adventure upgrades already bought.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeAdventureCount);
	}

	void AddWorkItems()
	{
		// 좌우우좌/좌우우좌/좌우좌우
		int directionIndex = UnityEngine.Random.Range(0, 4);

		// Running total starts from the initial player data rather than the current ability, so
		// each row shows the value that step moves from and to.
		int currentWorkAbility = Singleton<GameManager>.instance.initPlayerData.workAbility;

		// Rows are looked up by i+1, from 1 up to the count, so the table is read by a 1-based
		// index.
		int length = Singleton<GameManager>.instance.GetUpgradeWorkDataListCount ();
		for(int i=0; i<length; ++i)
		{
			UpgradeWorkData upgradeWorkData = Singleton<GameManager>.instance.GetUpgradeWorkData(i+1);

			GameObject itemGo = GameObject.Instantiate (scrollViewItem) as GameObject;
			if (itemGo == null) {
				continue;
			}

			UpgradeViewItem upgradeViewItem = itemGo.GetComponent<UpgradeViewItem> ();
			if (upgradeViewItem == null) {
				continue;
			}

			string message = string.Empty;

			// Only the work ability case advances the running total: starting at 10 with rows of
			// +2 then +3, the messages show 10 to 12, then 12 to 15. Other types show only their
			// own amount, and an unmatched type leaves the message empty.
			switch(upgradeWorkData.type)
			{
			case (int)eUpgradeWorkType.UpgradeWorkAbility:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeWork{0:00}", upgradeWorkData.index)), currentWorkAbility,  currentWorkAbility + upgradeWorkData.upgradeWorkAbility);
				currentWorkAbility += upgradeWorkData.upgradeWorkAbility;
				break;
			case (int)eUpgradeWorkType.UpgradeTouchWorkAbility:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeWork{0:00}", upgradeWorkData.index)), upgradeWorkData.upgradeTouchWorkAbility);
				break;
			case (int)eUpgradeWorkType.ReducedHelpMaxTime:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeWork{0:00}", upgradeWorkData.index)), upgradeWorkData.reducedHelpMaxTime);
				break;
			}
				
			upgradeViewItem.Init (upgradeWorkData.index, directionIndex, eUpgradeButtonType.Work, message, upgradeWorkData.price.ToString(), OnClickUpgradeViewItem);
			upgradeViewItem.transform.parent = grid.transform;
			upgradeViewItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			m_itemList.Add(upgradeViewItem);
		}

		// Enables items up to the number of work upgrades already bought.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeWorkCount);
	}

	void AddTalkingItems()
	{
		// 좌우우좌/좌우우좌/좌우좌우
		int directionIndex = UnityEngine.Random.Range(0, 4);

		// Kept as a float so fractional percent steps add up without rounding between rows.
		float currentIncreasePromotionPercent = Singleton<GameManager>.instance.initPlayerData.increasedPromotionPercent;

		int length = Singleton<GameManager>.instance.GetUpgradeTalkingDataListCount ();
		for(int i=0; i<length; ++i)
		{
			UpgradeTalkingData upgradeTalkingData = Singleton<GameManager>.instance.GetUpgradeTalkingData(i+1);

			GameObject itemGo = GameObject.Instantiate (scrollViewItem) as GameObject;
			if (itemGo == null) {
				continue;
			}

			UpgradeViewItem upgradeViewItem = itemGo.GetComponent<UpgradeViewItem> ();
			if (upgradeViewItem == null) {
				continue;
			}

			string message = string.Empty;

			// Only the promotion percent case moves the running value; salary, experience and
			// low-rank ability rows show their own amount alone.
			switch(upgradeTalkingData.type)
			{
			case (int)eUpgradeTalkingType.UpgradePromotionPercent:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeTalking{0:00}", upgradeTalkingData.index)), currentIncreasePromotionPercent,  currentIncreasePromotionPercent + upgradeTalkingData.upgradePromotionPercent);
				currentIncreasePromotionPercent += upgradeTalkingData.upgradePromotionPercent;
				break;
			case (int)eUpgradeTalkingType.UpgradeAddSalary:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeTalking{0:00}", upgradeTalkingData.index)), upgradeTalkingData.upgradeAddMoney);
				break;
			case (int)eUpgradeTalkingType.UpgradeAddExp:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeTalking{0:00}", upgradeTalkingData.index)), upgradeTalkingData.upgradeAddExp);
				break;
			case (int)eUpgradeTalkingType.UpgradeLowRankWorkAbility:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeTalking{0:00}", upgradeTalkingData.index)), upgradeTalkingData.upgradeLowRankWorkAbility);
				break;
			}

			upgradeViewItem.Init (upgradeTalkingData.index, directionIndex, eUpgradeButtonType.Talking, message, upgradeTalkingData.price.ToString(), OnClickUpgradeViewItem);
			upgradeViewItem.transform.parent = grid.transform;
			upgradeViewItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			m_itemList.Add(upgradeViewItem);
		}

		// Enables items up to the stored talking purchase count.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeTalingCount);
	}

	void AddHealthItems()
	{
		// 좌우우좌/좌우우좌/좌우좌우
		int directionIndex = UnityEngine.Random.Range(0, 4);

		// Starts from the initial max HP and adds each HP row's amount in turn, so each row shows
		// the value before and after that step, as the work list does.
		int currentMaxHP = Singleton<GameManager>.instance.initPlayerData.hp;

		int length = Singleton<GameManager>.instance.GetUpgradeHPDataListCount ();
		for(int i=0; i<length; ++i)
		{
			UpgradeHPData upgradeHPData = Singleton<GameManager>.instance.GetUpgradeHPData(i+1);

			GameObject itemGo = GameObject.Instantiate (scrollViewItem) as GameObject;
			if (itemGo == null) {
				continue;
			}

			UpgradeViewItem upgradeViewItem = itemGo.GetComponent<UpgradeViewItem> ();
			if (upgradeViewItem == null) {
				continue;
			}

			string message = string.Empty;

			// Charge quantity rows format only their own amount and leave currentMaxHP unchanged
			// for the rows after them.
			switch(upgradeHPData.type)
			{
			case (int)eUpgradeHPType.UpgradeHP:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeHP{0:00}", upgradeHPData.index)), currentMaxHP,  currentMaxHP + upgradeHPData.upgradeHP);
				currentMaxHP += upgradeHPData.upgradeHP;
				break;
			case (int)eUpgradeHPType.UpgradeHPChargeQuantity:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeHP{0:00}", upgradeHPData.index)), upgradeHPData.upgradeHPChargeQuantity);
				break;
			}

			upgradeViewItem.Init (upgradeHPData.index, directionIndex, eUpgradeButtonType.Health, message, upgradeHPData.price.ToString(), OnClickUpgradeViewItem);
			upgradeViewItem.transform.parent = grid.transform;
			upgradeViewItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			m_itemList.Add(upgradeViewItem);
		}

		// Enables items up to the number of HP upgrades already bought.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeHPCount);
	}

	void AddLeaderShipItems()
	{
		// 좌우우좌/좌우우좌/좌우좌우
		int directionIndex = UnityEngine.Random.Range(0, 4);

		// Leadership HP rows accumulate from the current max HP.
		int currentMaxHP = Singleton<GameManager>.instance.myPlayerInfo.maxHP;

		int length = Singleton<GameManager>.instance.GetUpgradeLeaderShipDataListCount ();
		for(int i=0; i<length; ++i)
		{
			UpgradeLeaderShipData upgradeLeaderShipData = Singleton<GameManager>.instance.GetUpgradeLeaderShipData(i+1);

			GameObject itemGo = GameObject.Instantiate (scrollViewItem) as GameObject;
			if (itemGo == null) {
				continue;
			}

			UpgradeViewItem upgradeViewItem = itemGo.GetComponent<UpgradeViewItem> ();
			if (upgradeViewItem == null) {
				continue;
			}

			string message = string.Empty;

			// Only UpgradeHP rows advance currentMaxHP; the money and experience rows format just
			// their own amount.
			switch(upgradeLeaderShipData.type)
			{
			case (int)eUpgradeLeaderShipType.UpgradeHP:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeLeaderShip{0:00}", upgradeLeaderShipData.index)), currentMaxHP,  currentMaxHP + upgradeLeaderShipData.upgradeLeaderShipHP);
				currentMaxHP += upgradeLeaderShipData.upgradeLeaderShipHP;
				break;
			case (int)eUpgradeLeaderShipType.UpgradeLowRankMoney:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeLeaderShip{0:00}", upgradeLeaderShipData.index)), upgradeLeaderShipData.upgradeLeaderShipMoney);
				break;
			case (int)eUpgradeLeaderShipType.UpgradeLowRankExp:
				message = string.Format(Singleton<LocalizeManager>.instance.Get(string.Format("UpgradeLeaderShip{0:00}", upgradeLeaderShipData.index)), upgradeLeaderShipData.upgradeLeaderShipExp);
				break;
			}

			upgradeViewItem.Init (upgradeLeaderShipData.index, directionIndex, eUpgradeButtonType.LeaderShip, message, upgradeLeaderShipData.price.ToString(), OnClickUpgradeViewItem);
			upgradeViewItem.transform.parent = grid.transform;
			upgradeViewItem.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

			m_itemList.Add(upgradeViewItem);
		}

		// Enables items up to the number of leadership upgrades already bought.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeLeaderShipCount);
	}

	/// <summary>
	/// The index is stored before dispatching because each category handler, and the buy callback
	/// it registers, reads m_selectedIndex instead of taking a parameter.
	/// </summary>
	void OnClickUpgradeViewItem(int index, eUpgradeButtonType type)
	{
		m_selectedIndex = index;

		switch(type)
		{
		case eUpgradeButtonType.Adventure:
			OnClickAdventureItem();
			break;
		case eUpgradeButtonType.Work:
			OnClickWorkItem();
			break;
		case eUpgradeButtonType.Talking:
			OnClickTalkingItem();
			break;
		case eUpgradeButtonType.Health:
			OnClickHealthItem();
			break;
		case eUpgradeButtonType.LeaderShip:
			OnClickLeaderShipItem();
			break;
		}
	}

	void OnClickAdventureItem()
	{
		AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData (m_selectedIndex);

		// Short of money: the popup lists the shortfall after the LackOfMoney text, so
		// requireMoney 500 with 320 held shows 180. Its button runs OnClickShop and its close runs
		// CloseLackOfMoneyPopup.
		if(Singleton<GameManager>.instance.myPlayerInfo.money < adventureData.requireMoney)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string lackOfMessage = Singleton<LocalizeManager>.instance.Get("LackOfMoney") + (adventureData.requireMoney - Singleton<GameManager>.instance.myPlayerInfo.money);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LackOfMoneyTitle"), Singleton<LocalizeManager>.instance.Get("LackOfMoneyDesc"), lackOfMessage, OnClickShop, false, CommonPopup.ButtonType.Two);
			commonPopup.SetCloseCallback(CloseLackOfMoneyPopup);
		}
		else
		{
			// Enough money: only a confirmation is shown; nothing is charged until
			// OnClickBuyAdventure runs from that popup's button.
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string message = Singleton<LocalizeManager>.instance.Get("Price") + ": " + adventureData.requireMoney;
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Purchase"), Singleton<LocalizeManager>.instance.Get("YouWantToBuy"), message, OnClickBuyAdventure, false, CommonPopup.ButtonType.Two);
		}
	}

	void OnClickWorkItem()
	{
		// Same shortfall or confirm flow as adventures, priced by the work row's price.
		UpgradeWorkData upgradeWorkData = Singleton<GameManager>.instance.GetUpgradeWorkData (m_selectedIndex);

		if(Singleton<GameManager>.instance.myPlayerInfo.money < upgradeWorkData.price)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string lackOfMessage = Singleton<LocalizeManager>.instance.Get("LackOfMoney") + (upgradeWorkData.price - Singleton<GameManager>.instance.myPlayerInfo.money);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LackOfMoneyTitle"), Singleton<LocalizeManager>.instance.Get("LackOfMoneyDesc"), lackOfMessage, OnClickShop, false, CommonPopup.ButtonType.Two);
			commonPopup.SetCloseCallback(CloseLackOfMoneyPopup);
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string message = Singleton<LocalizeManager>.instance.Get("Price") + ": " + upgradeWorkData.price;
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Purchase"), Singleton<LocalizeManager>.instance.Get("YouWantToBuy"), message, OnClickBuyWork, false, CommonPopup.ButtonType.Two);
		}
	}

	void OnClickTalkingItem()
	{
		// Same flow for talking rows, priced by their price field.
		UpgradeTalkingData upgradeTalkingData = Singleton<GameManager>.instance.GetUpgradeTalkingData (m_selectedIndex);

		if(Singleton<GameManager>.instance.myPlayerInfo.money < upgradeTalkingData.price)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string lackOfMessage = Singleton<LocalizeManager>.instance.Get("LackOfMoney") + (upgradeTalkingData.price - Singleton<GameManager>.instance.myPlayerInfo.money);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LackOfMoneyTitle"), Singleton<LocalizeManager>.instance.Get("LackOfMoneyDesc"), lackOfMessage, OnClickShop, false, CommonPopup.ButtonType.Two);
			commonPopup.SetCloseCallback(CloseLackOfMoneyPopup);
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string message = Singleton<LocalizeManager>.instance.Get("Price") + ": " + upgradeTalkingData.price;
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Purchase"), Singleton<LocalizeManager>.instance.Get("YouWantToBuy"), message, OnClickBuyTalking, false, CommonPopup.ButtonType.Two);
		}
	}

	void OnClickHealthItem()
	{
		// Same flow for HP rows, priced by their price field.
		UpgradeHPData upgradeHPData = Singleton<GameManager>.instance.GetUpgradeHPData (m_selectedIndex);

		if(Singleton<GameManager>.instance.myPlayerInfo.money < upgradeHPData.price)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string lackOfMessage = Singleton<LocalizeManager>.instance.Get("LackOfMoney") + (upgradeHPData.price - Singleton<GameManager>.instance.myPlayerInfo.money);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LackOfMoneyTitle"), Singleton<LocalizeManager>.instance.Get("LackOfMoneyDesc"), lackOfMessage, OnClickShop, false, CommonPopup.ButtonType.Two);
			commonPopup.SetCloseCallback(CloseLackOfMoneyPopup);
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>();
			string message = Singleton<LocalizeManager>.instance.Get("Price") + ": " + upgradeHPData.price;
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Purchase"), Singleton<LocalizeManager>.instance.Get("YouWantToBuy"), message, OnClickBuyHealth, false, CommonPopup.ButtonType.Two);
		}
	}

	void OnClickLeaderShipItem()
	{
		// Same flow for leadership rows, except Show is called here with an explicit false
		// argument.
		UpgradeLeaderShipData upgradeLeaderShipData = Singleton<GameManager>.instance.GetUpgradeLeaderShipData (m_selectedIndex);

		if(Singleton<GameManager>.instance.myPlayerInfo.money < upgradeLeaderShipData.price)
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(false);
			string lackOfMessage = Singleton<LocalizeManager>.instance.Get("LackOfMoney") + (upgradeLeaderShipData.price - Singleton<GameManager>.instance.myPlayerInfo.money);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("LackOfMoneyTitle"), Singleton<LocalizeManager>.instance.Get("LackOfMoneyDesc"), lackOfMessage, OnClickShop, false, CommonPopup.ButtonType.Two);
			commonPopup.SetCloseCallback(CloseLackOfMoneyPopup);
		}
		else
		{
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);

			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(false);
			string message = Singleton<LocalizeManager>.instance.Get("Price") + ": " + upgradeLeaderShipData.price;
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Purchase"), Singleton<LocalizeManager>.instance.Get("YouWantToBuy"), message, OnClickBuyLeaderShip, false, CommonPopup.ButtonType.Two);
		}
	}

	/// <summary>
	/// Re-reads the row by the stored index at confirm time; if the row is null nothing is charged
	/// or counted, but the callback, save and refresh still run.
	/// </summary>
	void OnClickBuyAdventure()
	{
		AdventureData adventureData = Singleton<GameManager>.instance.GetAdventureData (m_selectedIndex);

		if(adventureData != null)
		{
			Singleton<GameManager>.instance.myPlayerInfo.MinusMoney(adventureData.requireMoney);
			// The count is what RefreshUpgradeViewItems compares against, so raising it by one
			// unlocks the next position.
			Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeAdventureCount(1);
		}
		
		// The outer callback runs before saving so the caller sees the new money and count first.
		if (m_refreshAction != null) {
			m_refreshAction();
		}

		// Saves before the list is refreshed, so a cloud snapshot starts from the already updated
		// data.
		SaveData();

		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeAdventureCount);
	}

	void OnClickBuyWork()
	{
		UpgradeWorkData upgradeWorkData = Singleton<GameManager>.instance.GetUpgradeWorkData (m_selectedIndex);

		if(upgradeWorkData != null)
		{
			Singleton<GameManager>.instance.myPlayerInfo.MinusMoney(upgradeWorkData.price);
			Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeWorkCount(1);

			// Applies the row's effect by type; an unmatched type is still charged and counted,
			// with no stat change.
			switch(upgradeWorkData.type)
			{
			case (int)eUpgradeWorkType.UpgradeWorkAbility:
				Singleton<GameManager>.instance.myPlayerInfo.AddWorkAbility(upgradeWorkData.upgradeWorkAbility);
				break;
			case (int)eUpgradeWorkType.UpgradeTouchWorkAbility:
				Singleton<GameManager>.instance.myPlayerInfo.AddTouchWorkAbility(upgradeWorkData.upgradeTouchWorkAbility);
				break;
			case (int)eUpgradeWorkType.ReducedHelpMaxTime:
				Singleton<GameManager>.instance.myPlayerInfo.AddMinusHelpMaxTime(upgradeWorkData.reducedHelpMaxTime);
				break;
			}
		}
	

		if (m_refreshAction != null) {
			m_refreshAction();
		}

		SaveData();

		// Redraws the list with the new work count and refreshes the money label.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeWorkCount);
	}

	void OnClickBuyTalking()
	{
		UpgradeTalkingData upgradeTalkingData = Singleton<GameManager>.instance.GetUpgradeTalkingData (m_selectedIndex);

		if(upgradeTalkingData != null)
		{
			Singleton<GameManager>.instance.myPlayerInfo.MinusMoney(upgradeTalkingData.price);
			Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeTalkingCount(1);

			// Each talking type feeds one player stat; only one effect is applied per purchase.
			switch(upgradeTalkingData.type)
			{
			case (int)eUpgradeTalkingType.UpgradePromotionPercent:
				Singleton<GameManager>.instance.myPlayerInfo.AddPromotionPercent(upgradeTalkingData.upgradePromotionPercent);
				break;
			case (int)eUpgradeTalkingType.UpgradeAddSalary:
				Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeAddMoney(upgradeTalkingData.upgradeAddMoney);
				break;
			case (int)eUpgradeTalkingType.UpgradeAddExp:
				Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeAddExp(upgradeTalkingData.upgradeAddExp);
				break;
			case (int)eUpgradeTalkingType.UpgradeLowRankWorkAbility:
				Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeLowRankWorkAbility(upgradeTalkingData.upgradeLowRankWorkAbility);
				break;
			}
		}

		if (m_refreshAction != null) {
			m_refreshAction();
		}

		SaveData();
			
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeTalingCount);
	}

	void OnClickBuyHealth()
	{
		UpgradeHPData upgradeHPData = Singleton<GameManager>.instance.GetUpgradeHPData (m_selectedIndex);

		if(upgradeHPData != null)
		{
			Singleton<GameManager>.instance.myPlayerInfo.MinusMoney(upgradeHPData.price);
			Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeHPCount(1);

			switch(upgradeHPData.type)
			{
			// HP upgrades raise both maximum and current HP by the same amount, so the gain is
			// usable at once.
			case (int)eUpgradeHPType.UpgradeHP:
				Singleton<GameManager>.instance.myPlayerInfo.AddMaxHP(upgradeHPData.upgradeHP);
				Singleton<GameManager>.instance.myPlayerInfo.AddHP(upgradeHPData.upgradeHP);
				break;
			case (int)eUpgradeHPType.UpgradeHPChargeQuantity:
				Singleton<GameManager>.instance.myPlayerInfo.AddHPChargeQuantity(upgradeHPData.upgradeHPChargeQuantity);
				break;
			}

		}

		if (m_refreshAction != null) {
			m_refreshAction();
		}

		SaveData();
		
		// Redraws the list with the new HP count and refreshes the money label.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeHPCount);
	}

	void OnClickBuyLeaderShip()
	{
		UpgradeLeaderShipData upgradeLeaderShipData = Singleton<GameManager>.instance.GetUpgradeLeaderShipData (m_selectedIndex);

		if(upgradeLeaderShipData != null)
		{
			Singleton<GameManager>.instance.myPlayerInfo.MinusMoney(upgradeLeaderShipData.price);
			Singleton<GameManager>.instance.myPlayerInfo.AddLeaderShipCount(1);

			switch(upgradeLeaderShipData.type)
			{
			// As with HP upgrades, maximum and current HP rise together by the row's amount.
			case (int)eUpgradeLeaderShipType.UpgradeHP:
				Singleton<GameManager>.instance.myPlayerInfo.AddMaxHP(upgradeLeaderShipData.upgradeLeaderShipHP);
				Singleton<GameManager>.instance.myPlayerInfo.AddHP(upgradeLeaderShipData.upgradeLeaderShipHP);
				break;
			case (int)eUpgradeLeaderShipType.UpgradeLowRankMoney:
				Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeLowRankAddMoney(upgradeLeaderShipData.upgradeLeaderShipMoney);
				break;
			case (int)eUpgradeLeaderShipType.UpgradeLowRankExp:
				Singleton<GameManager>.instance.myPlayerInfo.AddUpgradeLowRankAddExp(upgradeLeaderShipData.upgradeLeaderShipExp);
				break;
			}
		}

		if (m_refreshAction != null) {
			m_refreshAction();
		}

		SaveData();

		// Redraws the list with the new leadership count and refreshes the money label.
		RefreshUpgradeViewItems(Singleton<GameManager>.instance.myPlayerInfo.upgradeLeaderShipCount);
	}

	void OnClickShop()
	{
		// Only records the choice; the shop is opened by CloseLackOfMoneyPopup once the shortfall
		// popup closes.
		m_isClickLackOfMoneyPopup = true;
	}

	void CloseLackOfMoneyPopup()
	{
		// Returns unless the shop button was pressed, and clears the flag so a later close of
		// another shortfall popup does not reopen the shop.
		if(!m_isClickLackOfMoneyPopup) return;
		m_isClickLackOfMoneyPopup = false;

		// Registers this popup in the history and hides it before the shop is shown over it.
		Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
		Hide();

		ShopPopup pointShopPopup = Singleton<PopupManager>.instance.Show<ShopPopup>();
		// While the shop is open, its refresh runs the outer callback and updates this popup's
		// money label so the new balance shows.
		pointShopPopup.SetUITopRefreshCallback(() => { 
			if (m_refreshAction != null) {
				m_refreshAction();
			}

			RefreshMoneyLabel();
		});
	}

	private void SetScrollViewSize()
	{
		// Keeps the clip region's width and height (z and w) and only moves its centre to 0, 0.
		scrollViewPanel.baseClipRegion = new Vector4 (0, 0, scrollViewPanel.baseClipRegion.z, scrollViewPanel.baseClipRegion.w);
	}
	private void SaveData()
	{
		// The local save always runs; the cloud snapshot below is extra.
		Singleton<GameManager>.instance.SaveGameData();
	
		// The snapshot is attempted only with a network connection and a connected Google Play
		// session.
		if(Application.internetReachability != NetworkReachability.NotReachable)
		{
			if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				StartCoroutine(MakeScreenshotAndSaveGameData());
			}
		}
	}

	IEnumerator MakeScreenshotAndSaveGameData() 
	{
		// Waits until the frame has been rendered, as ReadPixels needs, or it reads an unfinished
		// frame.
		yield return new WaitForEndOfFrame();

		// save snapshot.
		// lets take a screenshot
		Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
		// Copies a 10 by 10 pixel block from the bottom-left corner of the screen, and Apply
		// uploads it to the texture.
		Screenshot.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
		Screenshot.Apply();
		// manually set time played
		// s -> ms로 수정함.
		long TotalPlayedTime = 1000 * 20;
		// Played time is fixed at 20000 ms; the name gets a random suffix from 1 to 280, since the
		// int overload of Random.Range excludes its upper bound.
		string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281);
		// The description carries the local time of this save.
		string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

		// The handler is attached before each request and removes itself when a result arrives, so
		// each request is answered once.
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;

		// Sends the game data as a JSON string along with the name, description, thumbnail and
		// played time.
		SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);
		GameObject.Destroy(Screenshot);
	}

	void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		// Detaches first so this handler runs only for the result of the request that attached it.
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

		Debug.Log("UpgradeViewPopup:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
	}
}
