/*
 * Runs an in-game shop popup that sells items through Google Play billing. It builds one
 * scroll-list row per shop entry. A row click goes through network and sign-in checks to a
 * confirmation popup, then to the billing manager's purchase call. Results come back through
 * static billing events that are attached in Start and removed in OnDestroy. One-time items are
 * recorded on GameManager as soon as they are bought, while gold packs are consumed first and
 * credited only when the consume result arrives. Both completion paths refresh the top UI, may
 * clear the payment achievement, save locally and, when online and signed in, upload a cloud
 * snapshot.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ShopPopup : UIBase
{
    public UIGrid grid;
    public UIPanel scrollViewPanel;
    public UIScrollView scrollView;
    public UILabel titleLabel;
    public UILabel titleShadowLabel;
    /// <summary>
    /// Prefab cloned once per shop entry in AddItems; a clone without a ShopPopupItem component is
    /// skipped and gets no row.
    /// </summary>
    public GameObject scrollViewItem;
    
    public delegate void UITopRefreshCallback();
    /// <summary>
    /// Each of the four callback fields is null-checked before it is invoked, so the opener may
    /// leave any of them unset.
    /// </summary>
    private UITopRefreshCallback m_UITopRefreshCallback;

    public delegate void AchievementClearCallback(string _id);
    private AchievementClearCallback m_AchievementClearCallback;

    public delegate void RemoveADCallback();
    private RemoveADCallback m_removeADCallback;
    
    public delegate void CheckAddMoneyAchievementCallback(int _addMoney);
    private CheckAddMoneyAchievementCallback m_checkAddMoneyAchievementCallback;

    /// <summary>
    /// Rows in creation order. OnProcessingPurchasedProduct reaches rows by position 0 and 1, so
    /// those positions must hold the no-ad and double-severance rows.
    /// </summary>
    private List<ShopPopupItem> shopItemList = new List<ShopPopupItem>();

    public void Start()
    {
        titleLabel.text = LocalizeManager.instance.Get("Shop");
        titleShadowLabel.text = LocalizeManager.instance.Get("Shop");

        SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

        // Rows are parented to the grid before the clip region and scroll position are reset, so
        // the reset sees the full content.
        AddItems();
        SetScrollViewSize();
        scrollView.ResetPosition();
        
        // set event
        AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;
        // The billing events are static and outlive this object unless OnDestroy removes the
        // handlers. loadStore is requested here only when already signed in; its setup result
        // arrives through ActionBillingSetupFinished, which is why that handler is attached first.
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;

        // check connection
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
            SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
    }

    /// <summary>
    /// Also removes the Google Play and product-retrieval handlers that are attached only on some
    /// paths; removing a handler that was never added does nothing for C# events, so this works
    /// whatever path was taken.
    /// </summary>
    private void OnDestroy()
    {
        // remove event
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
    }

    public void SetUITopRefreshCallback(UITopRefreshCallback callback)
    {
        m_UITopRefreshCallback = callback;
    }

    public void SetAchievementClearCallback(AchievementClearCallback callback)
    {
        m_AchievementClearCallback = callback;
    }

    public void SetRemoveADCallback(RemoveADCallback callback)
    {
        m_removeADCallback = callback;
    }

    /// <summary>
    /// The handler receives the gold amount credited in OnProductConsumed.
    /// </summary>
    public void SetCheckAddMoneyAchievementCallback(CheckAddMoneyAchievementCallback callback)
    {
        m_checkAddMoneyAchievementCallback = callback;
    }

    private void AddItems()
    {
        // The integer overload of Range excludes its upper bound, so this gives 0 to 3, and one
        // background variant is shared by all rows.
        int backImgRandomNum = UnityEngine.Random.Range(0, 4);

        int count = Singleton<GameManager>.instance.GetShopItemDataListCount();
        for (int i = 0; i < count; i++)
        {
            // Shop data is looked up by 1-based index: with a count of 9, indexes 1 through 9 are
            // read.
            ShopItemData shopItemData = Singleton<GameManager>.instance.GetShopItemData(i + 1);

            GameObject unitEntity = GameObject.Instantiate(scrollViewItem) as GameObject;
            // A skipped entry leaves shopItemList shorter than count and shifts the positions of
            // later rows.
            if (unitEntity == null) continue;

            ShopPopupItem shopItemEntity = unitEntity.GetComponent<ShopPopupItem>();
            if (shopItemEntity == null) continue;

            // isClearItem marks a one-time item that is already owned. Gold packs can be bought
            // again, so they stay false, and so does any id not listed.
            bool isClearItem = false;
            switch (shopItemData.id)
            {
                case "buy_no_ad": isClearItem = Singleton<GameManager>.instance.buyNoAD; break;
                case "double_severance": isClearItem = Singleton<GameManager>.instance.buyDoubleSeverancePay; break;
                case "buy_gold_1000":
                case "buy_gold_3000":
                case "buy_gold_6000":
                case "buy_gold_10000":
                case "buy_gold_30000":
                case "buy_gold_60000":
                case "buy_gold_100000": isClearItem = false; break;
            }
            
            // The label key pads the index to two digits, e.g. index 3 gives "ShopItem03". The row
            // reports the data index, not its list position, back to OnClickShopPopupItem.
            shopItemEntity.Init(shopItemData.index, backImgRandomNum, LocalizeManager.instance.Get(string.Format("ShopItem{0:00}", shopItemData.index)), shopItemData.priceStr, isClearItem, OnClickShopPopupItem);
            shopItemEntity.transform.parent = grid.transform;
            // Setting transform.parent keeps the world scale, so the local scale is set back to 1
            // after reparenting.
            shopItemEntity.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

            shopItemList.Add(shopItemEntity);
        }
    }
    
    private void SetScrollViewSize()
    {
        // Keeps the clip size (z, w) and moves the clip centre to the panel origin.
        scrollViewPanel.baseClipRegion = new Vector4(0, 0, scrollViewPanel.baseClipRegion.z, scrollViewPanel.baseClipRegion.w);
    }

    /// <summary>
    /// Checks run in order: device offline, Google Play disconnected, connected, then any other
    /// connection state, which asks for login. Only the connected state with billing ready goes on
    /// to the purchase confirmation.
    /// </summary>
    private void OnClickShopPopupItem(int index)
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            popup.Init(LocalizeManager.instance.Get("Networks"), LocalizeManager.instance.Get("NetworkConnectionIsUnstable"));
        }
        else if (GooglePlayConnection.state == GPConnectionState.STATE_DISCONNECTED)
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            // The Google Play handlers are attached only if the user confirms the prompt, and each
            // one removes itself when it fires.
            popup.Init(LocalizeManager.instance.Get("GoogleAccount"), LocalizeManager.instance.Get("GoogleAccountDesc"), string.Empty, () => {
                GooglePlayConnection.ActionConnectionResultReceived += ActionConnectionResultReceived;
                GooglePlayConnection.ActionPlayerConnected += ActionPlayConnected;
                GooglePlayConnection.ActionPlayerDisconnected += ActionPlayDisConnected;
                SA_Singleton<GooglePlayConnection>.instance.connect();
            }, CommonPopup.ButtonType.Two);
        }
        else if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
        {
            if (SA_Singleton<AndroidInAppPurchaseManager>.instance.IsConnectd == true)
            {
                ShowReallyBuyPopup(index);
            }
            else
            {
                Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
                CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
                popup.Init(LocalizeManager.instance.Get("Networks"), LocalizeManager.instance.Get("NetworkConnectionIsUnstable"));

                // Retries billing setup after the warning. The user must click again once
                // OnBillingConnected has run.
                SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
            }
        }
        else
        {
            Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            popup.Init(LocalizeManager.instance.Get("GoogleLoginRequired"), LocalizeManager.instance.Get("GoogleLoginRequiredDesc"));
        }
    }
    
    private void ShowReallyBuyPopup(int itemIndex)
    {
        // itemIndex is the shop data index from the row, the same key AddItems used.
        ShopItemData shopItemData = Singleton<GameManager>.instance.GetShopItemData(itemIndex);

        Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        popup.Init(LocalizeManager.instance.Get("Purchase"), string.Format(LocalizeManager.instance.Get("PurchaseDesc"), LocalizeManager.instance.Get(string.Format("ShopItem{0:00}", shopItemData.index)), shopItemData.priceStr), LocalizeManager.instance.Get("Price") + string.Format(" : {0}", shopItemData.priceStr), () => {
            // The lambda captures shopItemData. The purchase result arrives later through
            // OnProductPurchased.
            SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase(shopItemData.id);
        }, CommonPopup.ButtonType.Two);
    }
    
    //---------------------------------
    // In-App Purchase Manager Callbacks
    //---------------------------------
    private void OnProductPurchased(BillingResult result)
    {
        if (result.isSuccess == true)
        {
            // Only successful results reach the shared processing path.
            OnProcessingPurchasedProduct(result.purchase);
        }
        else
        {
            UnityEngine.Debug.Log("ShopPopup:: OnProductPurchased - Product Purchase Failed. " + result.response.ToString() + ", " + result.message);

            // item already purchase
            if (result.response == 7) // BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED
            {
                // An already owned SKU is consumed so the credit can happen in OnProductConsumed.
                // The waiting popup is closed there, or its timeout shows a network warning.
                SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(result.purchase.SKU);

                WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
                popup.Init(LocalizeManager.instance.Get("PurchaseInProgressTitle"), LocalizeManager.instance.Get("PurchaseInProgressDesc"), TimeOutWaitingPopup);
            }
        }
    }

    /// <summary>
    /// One-time SKUs are recorded and their row is disabled here, then fall through to the shared
    /// completion steps. Gold SKUs are consumed and return early, and their credit is handled in
    /// OnProductConsumed. An unknown SKU skips the switch but still runs the shared steps.
    /// </summary>
    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        switch (purchase.SKU)
        {
            case "buy_no_ad":
                {
                    Singleton<GameManager>.instance.SetBuyNoAD(true);
                    // The count guards keep the position-based row lookups within range when rows
                    // were skipped.
                    if (shopItemList.Count > 0)
                        (shopItemList[0] as ShopPopupItem).SetEnable(false);
                    
                    if (m_removeADCallback != null)
                        m_removeADCallback();
                }
                break;

            case "double_severance":
                {
                    Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(true);
                    if (shopItemList.Count > 1)
                        (shopItemList[1] as ShopPopupItem).SetEnable(false);
                }
                break;

            case "buy_gold_1000":
            case "buy_gold_3000":
            case "buy_gold_6000":
            case "buy_gold_10000":
            case "buy_gold_30000":
            case "buy_gold_60000":
            case "buy_gold_100000":
                {
                    SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(purchase.SKU);
                    WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
                    popup.Init(LocalizeManager.instance.Get("PurchaseInProgressTitle"), LocalizeManager.instance.Get("PurchaseInProgressDesc"), TimeOutWaitingPopup);
                    // This return skips the refresh and save below, so nothing is saved for a gold
                    // pack before its money is added.
                    return;
                }
        }
        
        if (m_UITopRefreshCallback != null)
            m_UITopRefreshCallback();

        if (m_AchievementClearCallback != null)
        {
            if (!Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID"))
            {
                Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
                m_AchievementClearCallback("achievement_thank_you_for_payment");
            }
        }

        // Saves locally whatever the connectivity. The cloud snapshot is started only when the
        // device is reachable and Google Play is connected.
        Singleton<GameManager>.instance.SaveGameData();
        
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
                StartCoroutine(MakeScreenshotAndSaveGameData());
        }
    }

    /// <summary>
    /// Waits until the end of the frame because ReadPixels copies from the rendered screen, here a
    /// 10x10 block from the bottom-left corner. It then sends the current save JSON as a new
    /// snapshot.
    /// </summary>
    IEnumerator MakeScreenshotAndSaveGameData()
    {
        yield return new WaitForEndOfFrame();

        Texture2D Screenshot = new Texture2D(10, 10, TextureFormat.RGB24, false);
        Screenshot.ReadPixels(new Rect(0, 0, 10, 10), 0, 0);
        Screenshot.Apply();

        // 20 * 1000 = 20000, passed as the played time.
        long TotalPlayedTime = 20 * 1000;
        // The int Range excludes 281, so names run from "snapshotTemp-1" to "snapshotTemp-280".
        string currentSaveName = "snapshotTemp-" + UnityEngine.Random.Range(1, 281).ToString();
        string description = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");
        
        // The handler is attached before the request and removes itself on the first result it
        // receives.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        SA_Singleton<GooglePlaySavedGamesManager>.instance.CreateNewSnapshot(currentSaveName, description, Screenshot, Singleton<GameManager>.instance.GetSaveGameDataJSONStr(), TotalPlayedTime);

        Destroy(Screenshot);
    }

    /// <summary>
    /// Only logs the snapshot outcome; local data was already saved before the upload started.
    /// </summary>
    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {   
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;

        UnityEngine.Debug.Log("ShopPopup:: ActionGameSaveResult - ActionGameSaveResult: " + result.message + ", isSuccess: " + result.isSuccess);
    }

    /// <summary>
    /// Completes a gold purchase after the consume step. On success it closes the waiting popup,
    /// shows a success popup, credits the pack's money and runs the same refresh, achievement and
    /// save steps as one-time items. On failure it closes the waiting popup and shows the warning
    /// to reopen the shop.
    /// </summary>
    private void OnProductConsumed(BillingResult result)
    {
        if (result.isSuccess == true)
        {
            UnityEngine.Debug.Log("ShopPopup:: OnProductConsumed - success");
            
            Singleton<PopupManager>.instance.Close<WaitingPopup>();
            Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            popup.Init(LocalizeManager.instance.Get("PurchaseSuccess"), LocalizeManager.instance.Get("PurchaseSuccessDesc"));

            // Looks the entry up by SKU, e.g. "buy_gold_3000", and credits that entry's
            // changeMoney.
            ShopItemData shopItemData = Singleton<GameManager>.instance.GetShopItemData(result.purchase.SKU);
            Singleton<GameManager>.instance.myPlayerInfo.AddMoney(shopItemData.changeMoney);

            if (m_checkAddMoneyAchievementCallback != null)
                m_checkAddMoneyAchievementCallback(shopItemData.changeMoney);

            if (m_UITopRefreshCallback != null)
                m_UITopRefreshCallback();

            if (m_AchievementClearCallback != null)
            {
                if (!Singleton<GameManager>.instance.IsAchievementUpdateOk("YOUR_ACHIEVEMENT_ID"))
                {
                    Singleton<GameManager>.instance.SetAchievementClear("achievement_thank_you_for_payment", true);
                    m_AchievementClearCallback("achievement_thank_you_for_payment");
                }
            }

            Singleton<GameManager>.instance.SaveGameData();
        
            if (Application.internetReachability != NetworkReachability.NotReachable)
            {
                if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
                    StartCoroutine(MakeScreenshotAndSaveGameData());
            }
        }
        else
        {
            UnityEngine.Debug.Log("ShopPopup:: OnProductConsumed - fail. " + result.response + ", " + result.message);
            Singleton<PopupManager>.instance.Close<WaitingPopup>();
            Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
            CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
            popup.Init(LocalizeManager.instance.Get("Networks"), LocalizeManager.instance.Get("NetworkConnectionIsUnstableReOpenShop"));
        }
    }

    /// <summary>
    /// On success, attaches the retrieval handler just before asking for product details, so the
    /// result is delivered to OnRetriveProductsFinised.
    /// </summary>
    private void OnBillingConnected(BillingResult result)
    {
        if (result.isSuccess == true)
        {
            //Store connection is Successful. Next we loading product and customer(purchase) data
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetriveProductsFinised;
            SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
        }

        UnityEngine.Debug.Log("ShopPopup:: OnBillingConnected - Connection Responce: " + result.response.ToString() + " " + result.message);
    }

    private void OnRetriveProductsFinised(BillingResult result)
    {
        // Removes itself first, so each handler attachment in OnBillingConnected is served once.
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetriveProductsFinised;

        if (result.isSuccess == true)
        {
            UnityEngine.Debug.Log("ShopPopup:: OnRetriveProductsFinised - Success. Billing init complete inventory contains: " + SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count + " products");

            // The store inventory overwrites the local ownership flags in both directions, so an
            // item not listed as purchased is set to false.
            bool buyNoAD = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("buy_no_ad");
            Singleton<GameManager>.instance.SetBuyNoAD(buyNoAD);

            bool buyDoubleSeverance = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased("double_severance");
            Singleton<GameManager>.instance.SetBuyDoubleSeverancePay(buyDoubleSeverance);

            // 구입해야하지만 구입하지 못한 제품에 대한 소비처리
            int purchasesCount = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases.Count;
            for (int i = 0; i < purchasesCount; i++)
            {
                GooglePurchaseTemplate item = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases[i];
                
                // int.MinValue marks an unknown SKU; the second switch has no case for it, so it
                // is ignored.
                int value = int.MinValue;
                switch (item.SKU)
                {
                    case "buy_no_ad": value = 0; break;
                    case "double_severance":  value = 1; break;
                    case "buy_gold_1000":
                    case "buy_gold_3000":
                    case "buy_gold_6000":
                    case "buy_gold_10000":
                    case "buy_gold_30000":
                    case "buy_gold_60000":
                    case "buy_gold_100000": value = 2; break;
                }

                switch (value)
                {
                    // An owned no-ad purchase reapplies ad removal through the callback each time
                    // the store is loaded.
                    case 0:
                        {
                            if (m_removeADCallback != null)
                                m_removeADCallback();
                        }
                        break;

                    case 1: break; // 거래소에서 재시도를 하지 않아 필요 없음

                    // Unconsumed gold packs are consumed now and credited through
                    // OnProductConsumed. Each one opens its own waiting popup.
                    case 2:
                        {
                            SA_Singleton<AndroidInAppPurchaseManager>.instance.consume(item.SKU);
                            WaitingPopup popup = Singleton<PopupManager>.instance.Show<WaitingPopup>(false);
                            popup.Init(LocalizeManager.instance.Get("PurchaseInProgressTitle"), LocalizeManager.instance.Get("PurchaseInProgressDesc"), TimeOutWaitingPopup);
                        }
                        break;
                }
            }
        }
        else
        {
            UnityEngine.Debug.Log("ShopPopup:: OnRetriveProductsFinised - Connection Responce. " + result.response + " " + result.message);
        }
    }

    //------------------------------------
    // Google Play Connection Callbacks
    //------------------------------------
    private void ActionConnectionResultReceived(GooglePlayConnectionResult result)
    {
        // Removes itself on the first connection result and only logs it. The sign-in outcome
        // popups come from the handlers below.
        GooglePlayConnection.ActionConnectionResultReceived -= ActionConnectionResultReceived;

        if (result.IsSuccess == true)
        {
            UnityEngine.Debug.Log("ShopPopup:: ActionConnectionResultReceived - Google Play Connected!");
        }
        else
        {
            UnityEngine.Debug.Log("ShopPopup:: ActionConnectionResultReceived - Google Play Connection Failed. with code: " + result.code.ToString());
        }
    }

    /// <summary>
    /// Shows a login-success popup asking the user to tap the item again; it does not restart the
    /// purchase itself.
    /// </summary>
    private void ActionPlayConnected()
    {
        GooglePlayConnection.ActionPlayerConnected -= ActionPlayConnected;
        
        UnityEngine.Debug.Log("ShopPopup:: ActionPlayConnected - state: " + GooglePlayConnection.state);
        
        Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        popup.Init(LocalizeManager.instance.Get("LoginSuccess"), LocalizeManager.instance.Get("LoginSuccessDescRetry"));
    }

    /// <summary>
    /// Removes itself and reports the failed sign-in; the shop stays open and a later click shows
    /// the login prompt again.
    /// </summary>
    private void ActionPlayDisConnected()
    {
        GooglePlayConnection.ActionPlayerDisconnected -= ActionPlayDisConnected;
        
        UnityEngine.Debug.Log("ShopPopup:: ActionPlayDisConnected - state: " + GooglePlayConnection.state);
        
        Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        popup.Init(LocalizeManager.instance.Get("LoginFail"), LocalizeManager.instance.Get("LoginFailDesc"));
    }

    /// <summary>
    /// Passed to every WaitingPopup as its timeout action; it shows the general network warning
    /// over the shop.
    /// </summary>
    private void TimeOutWaitingPopup()
    {
        Singleton<PopupManager>.instance.AddHistoryPopup(this.gameObject);
        CommonPopup popup = Singleton<PopupManager>.instance.Show<CommonPopup>();
        popup.Init(LocalizeManager.instance.Get("Networks"), LocalizeManager.instance.Get("NetworkConnectionIsUnstable"));
    }
}
