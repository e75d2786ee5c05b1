/*
 * Shows the end-of-game result: a title, an ending sprite, the final grade and either the
 * employment percentage or severance pay with a survival percentage. It also has a share panel and
 * a restart button. Init stores the run values and builds the text through SetCharInfo, which runs
 * again after a purchase. Restart can first offer a double severance pay purchase, which goes
 * through store setup, a confirmation popup, the purchase itself and OnProcessingPurchasedProduct.
 * That step pays the bonus, saves, and writes a cloud snapshot when online and connected. Store
 * and save handlers unsubscribe themselves when they fire, and a waiting-popup timeout removes the
 * store handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultPopup : UIBase
{
	/// <summary>
	/// Receives the end type so the caller can decide where restarting leads.
	/// </summary>
	public delegate void ClickRestartCallback(eGameEndType _type);

	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel descLabel;
	public UILabel charInfoLabel;
	public UILabel btnReStartLabel;
	
	public UISprite endingSprite;
	public GameObject sharePopupObj;
	public UIAtlas adventureAtlas;

	private eGameEndType m_type;
	private string m_gradeStr = string.Empty;
	private eSubGrade m_subGrade;
	private bool m_isSharing;

	/// <summary>
	/// Severance amount shown in the text. It doubles in place once the purchase is processed.
	/// </summary>
	private int m_severancePay;
	/// <summary>
	/// Together with m_nextPercent this is shown as "a% -&gt; b%" when the two differ, or as a
	/// single value when they are equal.
	/// </summary>
	private float m_prevPercent;
	private float m_nextPercent;
	private ClickRestartCallback m_onClickRestartCallback;

	private TweenAlpha m_sharePopupTA;

	public void Init(eGameEndType type, int retirementIndex, 
	                 string title, string desc, string gradeStr, eSubGrade subGrade, int severancePay, 
	                 float prevPercent, float nextPercent, ClickRestartCallback callback)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_type = type;
		m_gradeStr = gradeStr;
		m_subGrade = subGrade;
		m_severancePay = severancePay;
		m_prevPercent = prevPercent;
		m_nextPercent = nextPercent;
		m_onClickRestartCallback = callback;

		titleLabel.text = title;
		titleShadowLabel.text = title;
		descLabel.text = desc;
		
		if(m_type == eGameEndType.VolunteeredRetirement)
		{
			btnReStartLabel.text = Singleton<LocalizeManager>.instance.Get("GoToStart");
		}
		else
		{
			btnReStartLabel.text = Singleton<LocalizeManager>.instance.Get("ReEmployment");
		}
		
		// The ending sprite is named after the retirement index; for example, index 3 selects the
		// sprite "3".
		endingSprite.spriteName = retirementIndex.ToString();
		endingSprite.MakePixelPerfect_x5();
		
		sharePopupObj.SetActive(false);

		// This may be null, so the share handlers check it before playing or rewinding the fade.
		m_sharePopupTA = sharePopupObj.GetComponent<TweenAlpha>();
		
		SetCharInfo();
	}
	
	/// <summary>
	/// Rewinding the tween makes the next OnClickShare fade in from the start.
	/// </summary>
	public void OnClickShareClose()
	{
		m_isSharing = false;
		sharePopupObj.SetActive(false);
		if(m_sharePopupTA != null)
		{
			m_sharePopupTA.ResetToBeginning();
		}
	}
	
	public void OnClickShare()
	{
		// While the share panel is open, repeat share taps and restart taps are ignored.
		if(m_isSharing)
			return;
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		m_isSharing = true;
		sharePopupObj.SetActive(true);
		if(m_sharePopupTA != null)
		{
			m_sharePopupTA.PlayForward();
		}
	}
	
	public void OnClickTwitter()
	{
		// Each share button is blocked while GameManager's matching flag is set. Otherwise it
		// closes the share panel and hands the rest to GameManager.
		if(Singleton<GameManager>.instance.isClickTwitter == true)
		{
			return;
		}
		OnClickShareClose();
		SoundManager.instance.PlayEffect(eEffectSoundType.CameraClick);
		Singleton<GameManager>.instance.OnClickTwitter();
	}

	public void OnClickFaceBook()
	{
		if(Singleton<GameManager>.instance.isClickFacebook == true)
		{
			return;
		}
		OnClickShareClose();
		SoundManager.instance.PlayEffect(eEffectSoundType.CameraClick);
		Singleton<GameManager>.instance.OnClickFaceBook();
	}

	public void OnClickInstagrame()
	{
		if(Singleton<GameManager>.instance.isClickInstagram == true)
		{
			return;
		}
		OnClickShareClose();
		SoundManager.instance.PlayEffect(eEffectSoundType.CameraClick);
		Singleton<GameManager>.instance.OnClickInstagram();
	}
	
	public void OnClickEtc()
	{
		if(Singleton<GameManager>.instance.isClickEtc == true)
		{
			return;
		}
		OnClickShareClose();
		SoundManager.instance.PlayEffect(eEffectSoundType.CameraClick);
		Singleton<GameManager>.instance.OnClickEtc();
	}
	
	public void OnClickReStart()
	{
		if(m_isSharing)
			return;

		// The offer needs severance pay, no earlier purchase and a clear showShopItem flag. The
		// flag is set before the popup shows, so the next tap takes the restart branch.
		if(m_severancePay > 0 && !Singleton<GameManager>.instance.showShopItem && !Singleton<GameManager>.instance.buyDoubleSeverancePay)
		{
			Singleton<GameManager>.instance.SetShowShopItem(true);
			CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(false);
			commonPopup.Init(Singleton<LocalizeManager>.instance.Get("ShowShopItemTitle"),
			          Singleton<LocalizeManager>.instance.Get("ShowShopItemDesc"), string.Empty, OnClickBuySeverancePay, CommonPopup.ButtonType.Two);
		}
		else
		{
			// The callback is optional, and the popup closes either way.
			if(m_onClickRestartCallback != null)
			{
				m_onClickRestartCallback(m_type);
			}
			Close();
		}
	}

	private void OnClickBuySeverancePay()
	{
		// The waiting popup times out to TimeOutWaitingPopup. Both store events are subscribed
		// before loadStore is called, so the setup result is not missed.
		WaitingPopup waitingPopup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
		waitingPopup.Init(Singleton<LocalizeManager>.instance.Get("Connecting"), Singleton<LocalizeManager>.instance.Get("ConnectingDesc"), 
		                                     TimeOutWaitingPopup);

		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
	}

	private void SetCharInfo()
	{
		charInfoLabel.text = string.Format(Singleton<LocalizeManager>.instance.Get("FinalGrade"), m_gradeStr);
		charInfoLabel.text += "\n";
	
		// The sub-grade reward and the purchase each count as one doubling, and together they pick
		// the label key. Both give SeverancePayTriple, one gives SeverancePayDouble and neither
		// gives SeverancePay. In every case the amount is appended unchanged.
		bool hasSeverancePayDoubleReward = false;
		// A zero sub-grade skips the lookup, so no reward applies.
		if(m_subGrade > 0)
		{
			SubGradeData subGradeData = Singleton<GameManager>.instance.GetSubGradeData(m_subGrade);
			foreach(int key in subGradeData.rewardList.Keys)
			{
				if(key == (int)eSubGradeRewardType.SeverancePayDouble)
				{
					hasSeverancePayDoubleReward = true;
					break;
				}
			}
		}
	
		switch (m_type)
		{
		case eGameEndType.InterviewFail:
			// Interview failure shows only the employment percentage. For example, 40 and 35 give
			// "40% -> 35%", while equal values give just "40%".
			if (m_prevPercent == m_nextPercent)
			{
				charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("EmploymentPercent");
				charInfoLabel.text += "\n";
				charInfoLabel.text += string.Format("{0}%", m_prevPercent);
			}
			else
			{
				charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("EmploymentPercent");
				charInfoLabel.text += "\n";
				charInfoLabel.text += string.Format("{0}% -> {1}%", m_prevPercent, m_nextPercent);
			}
			break;
			
		// These failures show severance pay with no percentage line.
		case eGameEndType.InternFail:
		case eGameEndType.ContractEmployeeFail:
		case eGameEndType.PromotionFail:
		case eGameEndType.EventStoryFail:
			if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
			{
				if(hasSeverancePayDoubleReward)
				{
					charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayTriple") + m_severancePay;
				}
				else
				{
					charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") + m_severancePay;
				}
			}
			else
			{
				if(hasSeverancePayDoubleReward)
				{
					charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") + m_severancePay;
				}
				else
				{
					charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePay") + m_severancePay;
				}
			}
			break;
			
		default:
			// Other end types show severance pay, then the survival percentage in the same
			// one-or-two-value form.
			if (m_prevPercent == m_nextPercent)
			{
				if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
				{
					if(hasSeverancePayDoubleReward)
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayTriple") + m_severancePay;
					}
					else
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") + m_severancePay;
					}
				}
				else
				{
					if(hasSeverancePayDoubleReward)
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") + m_severancePay;
					}
					else
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePay") + m_severancePay;
					}
				}
				charInfoLabel.text += "\n";
				charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SurvivalPercent");
				charInfoLabel.text += string.Format("{0}%", m_prevPercent);
			}
			else
			{
				if(Singleton<GameManager>.instance.buyDoubleSeverancePay)
				{
					if(hasSeverancePayDoubleReward)
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayTriple") + m_severancePay;
					}
					else
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") + m_severancePay;
					}
				}
				else
				{
					if(hasSeverancePayDoubleReward)
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePayDouble") + m_severancePay;
					}
					else
					{
						charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SeverancePay") + m_severancePay;
					}
				}
				charInfoLabel.text += "\n";
				charInfoLabel.text += Singleton<LocalizeManager>.instance.Get("SurvivalPercent");
				charInfoLabel.text += string.Format("{0}% -> {1}%", m_prevPercent, m_nextPercent);
			}
			break;
		}
	}

	private void OnProductPurchased(BillingResult result)
	{
		// This handler removes itself first, so each purchase flow handles a single result.
		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;

		// Here you can handle purchase result
		
		if(result.isSuccess == true)
		{
			OnProcessingPurchasedProduct(result.purchase);
		}
		else
		{
			Debug.Log("ResultPopup:: OnProductPurchased - Product Purchase Failed. " + result.response.ToString() + ", " + result.message);

			// A response of 7 is still treated as a delivered product and processed.
			if(result.response == 7)
			{
				OnProcessingPurchasedProduct(result.purchase);
			}
		}
	}

	private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
	{
		// Only the double_severance SKU is handled; any other SKU does nothing here.
		if(purchase.SKU.Equals("double_severance"))
		{
			Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(true);
			// The original amount is credited to the player again and the shown amount is doubled
			// before the label is rebuilt; for example, 500 becomes 1000 in the text.
			Singleton<GameManager>.instance.myPlayerInfo.AddMoney(m_severancePay);
			m_severancePay += m_severancePay;

			SetCharInfo();

			// The payment achievement is set only when GameManager reports it not yet updated and
			// Google Play is connected with a network.
			if(!Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID") &&
			   GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED &&
			   Application.internetReachability != NetworkReachability.NotReachable)
			{
				Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
				SA_Singleton<GooglePlayManager>.instance.UnlockAchievement("achievement_thank_you_for_payment");
			}

			Singleton<GameManager>.instance.SaveGameData();

			// The local save always happens, but the cloud snapshot needs a network and a Google
			// Play connection.
			if(Application.internetReachability != NetworkReachability.NotReachable && GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
			{
				StartCoroutine(MakeScreenshotAndSaveGameData());
			}
		}
	}

	private void OnBillingConnected(BillingResult result)
	{
		// The handler unsubscribes and closes the waiting popup before checking the result, so a
		// failed setup only logs.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		
		Singleton<PopupManager>.instance.Close<WaitingPopup>();
		
		if(result.isSuccess == true)
		{
			// The confirmation names the item through a two-digit key, so index 3 reads
			// ShopItem03, and shows its price. Confirming starts the purchase and shows a waiting
			// popup that again times out to TimeOutWaitingPopup.
			ShopItemData shopItem = Singleton<GameManager>.instance.GetShopItemData((int)ShopType.DoubleSeverancePay);

			string title = Singleton<LocalizeManager>.instance.Get("Purchase");
			string desc = string.Format(Singleton<LocalizeManager>.instance.Get("PurchaseDesc"), 
			                            Singleton<LocalizeManager>.instance.Get(string.Format("ShopItem{0:00}", shopItem.index)),
			                            shopItem.priceStr);
			string comment = Singleton<LocalizeManager>.instance.Get("Price") + string.Format(" : {0}", shopItem.priceStr); 
			
			Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
			CommonPopup item = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
			item.Init(title, desc, comment, 
			          () =>
			{
				SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(shopItem.id);
				
				WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
				popup.Init(Singleton<LocalizeManager>.instance.Get("PurchaseInProgressTitle"), 
				           Singleton<LocalizeManager>.instance.Get("PurchaseInProgressDesc"), 
				           TimeOutWaitingPopup);
			}, CommonPopup.ButtonType.Two);
		}
		
		Debug.Log("ResultPopup:: OnBillingConnected - Connection Responce: " + result.response.ToString() + " " + result.message);
	}

	private IEnumerator MakeScreenshotAndSaveGameData()
	{
		// ReadPixels needs the finished frame, so the coroutine waits for the end of the frame
		// first.
		yield return new WaitForEndOfFrame();
		
		// Reads a 10 by 10 region from the bottom-left corner of the screen as the snapshot image.
		var Screenshot =  new Texture2D(10, 10, TextureFormat.RGB24, false);
		Screenshot.ReadPixels(new Rect(0,0,10,10),0,0);
		Screenshot.Apply();
		
		long TotalPlayedTime = 20000L;
		// Random.Range with ints excludes the upper bound, so the name ends in a number from 1 to
		// 280.
		string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281);
		string description = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
		
		// Subscribed before the snapshot is created; ActionGameSaveResult removes itself after
		// logging.
		GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
		SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);

		Destroy(Screenshot);
	}
	
	private void ActionGameSaveResult(GP_SpanshotLoadResult result)
	{
		GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
	
		Debug.Log("ResultPopup:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
	}

	private void TimeOutWaitingPopup()
	{
		// Shows a network warning and drops both store handlers, so a result that arrives after
		// the timeout is ignored here.
		Singleton<PopupManager>.instance.AddHistoryPopup(gameObject);
		CommonPopup commonPopup = Singleton<PopupManager>.instance.Show<CommonPopup>(true);
		commonPopup.Init(Singleton<LocalizeManager>.instance.Get("Networks"),
		                 Singleton<LocalizeManager>.instance.Get("NetworkConnectionIsUnstable"));

		AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
	}
}
