// Stand-in for the Android plugin's mobile ads controller (AndroidAdMobController) and its banner
// (GoogleMobileAdBanner). No ad is fetched: a banner keeps whether it is shown, printed as a line,
// and answers its load on a later frame; an interstitial is "shown" as a printed line. Both load
// when the network is reachable and fail to load when it is not.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum GADBannerSize
{
	BANNER,
}

public interface GoogleMobileAdBanner
{
	int id { get; }

	Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
	Action<GoogleMobileAdBanner> OnFailedLoadingAction { get; set; }
	Action<GoogleMobileAdBanner> OnOpenedAction { get; set; }
	Action<GoogleMobileAdBanner> OnClosedAction { get; set; }
	Action<GoogleMobileAdBanner> OnLeftApplicationAction { get; set; }

	void Show();

	void Hide();
}

public class LocalAdBanner : GoogleMobileAdBanner
{
	private int m_id;
	private TextAnchor m_anchor;
	private GADBannerSize m_size;
	private bool m_isShown;

	public LocalAdBanner(int id, TextAnchor anchor, GADBannerSize size)
	{
		m_id = id;
		m_anchor = anchor;
		m_size = size;
	}

	public int id { get { return m_id; } }

	public TextAnchor anchor { get { return m_anchor; } }

	public GADBannerSize size { get { return m_size; } }

	public bool isShown { get { return m_isShown; } }

	public Action<GoogleMobileAdBanner> OnLoadedAction { get; set; }
	public Action<GoogleMobileAdBanner> OnFailedLoadingAction { get; set; }
	public Action<GoogleMobileAdBanner> OnOpenedAction { get; set; }
	public Action<GoogleMobileAdBanner> OnClosedAction { get; set; }
	public Action<GoogleMobileAdBanner> OnLeftApplicationAction { get; set; }

	/// <summary>
	/// Showing here only prints a line and queues a load answer for the next frame, while the real
	/// banner puts an ad view on screen and answers its load only once the ad has come over the
	/// network.
	/// </summary>
	public void Show()
	{
		if (m_isShown) return;
		m_isShown = true;
		AndroidAdMobController controller = SA_Singleton<AndroidAdMobController>.instance;
		Console.WriteLine("[Ads] A banner ad was shown (unit " + controller.BannersUunitId + ").");
		controller.StartCoroutine(controller.AnswerLoad(this));
	}

	public void Hide()
	{
		if (!m_isShown) return;
		m_isShown = false;
		Console.WriteLine("[Ads] A banner ad was hidden.");
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public event Action OnInterstitialLoaded;
	public event Action OnInterstitialOpened;
	public event Action OnInterstitialClosed;
	public event Action OnInterstitialFailedLoading;
	public event Action OnInterstitialLeftApplication;

	private bool m_isInited;
	private string m_bannersUnitId = string.Empty;
	private string m_interstitialUnitId = string.Empty;
	private int m_lastBannerId;
	private readonly List<GoogleMobileAdBanner> m_banners = new List<GoogleMobileAdBanner>();

	public bool IsInited { get { return m_isInited; } }

	public string BannersUunitId { get { return m_bannersUnitId; } }

	public string InterstisialUnitId { get { return m_interstitialUnitId; } }

	/// <summary>Banners created and not yet destroyed.</summary>
	public List<GoogleMobileAdBanner> banners { get { return m_banners; } }

	public void Init(string bannerId, string interstitialId)
	{
		m_bannersUnitId = bannerId;
		m_interstitialUnitId = interstitialId;
		m_isInited = true;
	}

	public void SetBannersUnitID(string id)
	{
		m_bannersUnitId = id;
	}

	public void SetInterstisialsUnitID(string id)
	{
		m_interstitialUnitId = id;
	}

	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size)
	{
		m_lastBannerId++;
		LocalAdBanner banner = new LocalAdBanner(m_lastBannerId, anchor, size);
		m_banners.Add(banner);
		return banner;
	}

	public void DestroyBanner(int id)
	{
		GoogleMobileAdBanner banner = m_banners.Find(b => b.id == id);
		if (banner == null) return;
		banner.Hide();
		m_banners.Remove(banner);
	}

	internal IEnumerator AnswerLoad(GoogleMobileAdBanner banner)
	{
		yield return null;
		if (!m_banners.Contains(banner)) yield break;
		Action<GoogleMobileAdBanner> answer = Application.internetReachability == NetworkReachability.NotReachable ? banner.OnFailedLoadingAction : banner.OnLoadedAction;
		if (answer != null) answer(banner);
	}

	/// <summary>
	/// All answers come within this call, in the order loaded, opened, closed, while with the real
	/// SDK each one arrives later, as the ad loads, is shown and is dismissed by the player.
	/// </summary>
	public void StartInterstitialAd()
	{
		if (!m_isInited || Application.internetReachability == NetworkReachability.NotReachable)
		{
			if (OnInterstitialFailedLoading != null) OnInterstitialFailedLoading();
			return;
		}
		if (OnInterstitialLoaded != null) OnInterstitialLoaded();
		if (OnInterstitialOpened != null) OnInterstitialOpened();
		Console.WriteLine("[Ads] An interstitial ad was shown (unit " + m_interstitialUnitId + ").");
		if (OnInterstitialClosed != null) OnInterstitialClosed();
	}
}
