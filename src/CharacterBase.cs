/*
 * Provides the shared visuals for a character. Awake caches the character's own sprite and
 * CharacterAnimation; Start derives the animation name prefix, starts the animation after a random
 * delay, and caches the tweens of the experience, money and hard-work effect objects in lists that
 * stay index-aligned with the public lists. Gain effects play one pooled object at a time in
 * round-robin order, are scheduled through Invoke by method name, and are hidden again by
 * coroutines. The hard-work effect plays all its sprites at once and stays locked until
 * OnFinishedHardWorkAni resets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterBase : MonoBehaviour
{
	#region variable
	/// <summary>
	/// Pools of effect objects; Start reads their tweens, so entries must be assigned before Start
	/// runs.
	/// </summary>
	public List<GameObject> expAniList;
	public List<GameObject> moneyAniList;
	public List<UISprite> hardWorkAniList;

	protected UISprite m_charSprite;
	protected CharacterAnimation m_charCA;

	/// <summary>
	/// Stops ShowHardWorkAni from restarting while the effect is already playing.
	/// </summary>
	private bool m_isShowHardWork;

	/// <summary>
	/// Holds the tweens for the object at the same index in expAniList; each entry contains every
	/// TweenAlpha in that object's children.
	/// </summary>
	private List<TweenAlpha[]> m_expTAList = new List<TweenAlpha[]>();
	private List<TweenPosition> m_expTPList = new List<TweenPosition>();

	private List<TweenAlpha[]> m_moneyTAList = new List<TweenAlpha[]>();
	private List<TweenPosition> m_moneyTPList = new List<TweenPosition>();

	private List<TweenAlpha> m_hardWorkTAList = new List<TweenAlpha>();
	private List<TweenPosition> m_hardWorkTPList = new List<TweenPosition>();

	/// <summary>
	/// Next pool slot to use for each effect; wraps back to 0 after the last slot.
	/// </summary>
	private int m_gainExpAniIndex = 0;
	private int m_gainMoneyAniIndex = 0;

    /// <summary>
    /// Sprite name without its last two characters; used as the animation prefix and passed along
    /// with event-story clicks.
    /// </summary>
    protected string m_charImgPath = string.Empty;
    #endregion

    #region method
    // Use this for initialization
    protected virtual void Awake()
    {
        this.m_charSprite = transform.GetComponent<UISprite>();
        this.m_charCA = transform.GetComponent<CharacterAnimation>();
		this.m_charSprite.MakePixelPerfect_x5();
    }

    protected void Start ()
	{
		// Needs a sprite name at least two characters long, otherwise Substring throws. A
		// seven-character name yields its first five characters.
		this.m_charImgPath = this.m_charSprite.spriteName.Substring(0, this.m_charSprite.spriteName.Length - 2);

        // The random 0–1 second delay staggers when characters start animating. Invoke finds the
        // method by its name string, so renaming StartCharacterAnimation breaks this call.
        this.Invoke("StartCharacterAnimation", Random.Range(0, 1f));

		//경험치 획득 에니메이션 준비
		for (int i = 0; i < this.expAniList.Count; ++i)
		{
			GameObject obj = this.expAniList[i];
			TweenAlpha[] taArr = obj.GetComponentsInChildren<TweenAlpha>();
			this.m_expTAList.Add(taArr);

			TweenPosition tp = obj.GetComponent<TweenPosition>();
			this.m_expTPList.Add(tp);
		}

		//돈 획득 에니메이션 준비
		for (int i = 0; i < this.moneyAniList.Count; ++i)
		{
			GameObject obj = this.moneyAniList[i];
			TweenAlpha[] taArr = obj.GetComponentsInChildren<TweenAlpha>();
			this.m_moneyTAList.Add(taArr);

			TweenPosition tp = obj.GetComponent<TweenPosition>();
			this.m_moneyTPList.Add(tp);
		}

		//노동 에니메이션 준비
		for (int i = 0; i < this.hardWorkAniList.Count; ++i)
		{
			UISprite sprite = this.hardWorkAniList[i];
			TweenAlpha ta = sprite.gameObject.GetComponent<TweenAlpha>();
			this.m_hardWorkTAList.Add(ta);

			TweenPosition tp = sprite.gameObject.GetComponent<TweenPosition>();
			this.m_hardWorkTPList.Add(tp);
		}
	}

	public void ChangeCharImg(string path)
	{
		// Changes only the sprite; m_charImgPath and the animation prefix keep the values set in
		// Start.
		UISprite uiSprite = transform.GetComponent<UISprite>();
		uiSprite.spriteName = path;
	}

	/// <summary>
	/// 캐릭터 에니메이션 시작
	/// </summary>
	private void StartCharacterAnimation()
	{
		this.m_charCA.enabled = true;
		this.m_charCA.namePrefix = this.m_charImgPath;
	}
	#endregion

	#region gain exp and money animation method
	/// <summary>
	/// 경험치 획득 에니메이션 보여주기
	/// </summary>
	/// <param name="exp"></param>
	public void ShowGainExpAni(int exp)
	{
		// The index always wraps back below Count, so this returns only when the pool is empty.
		if (this.m_gainExpAniIndex >= this.expAniList.Count)
		{
			return;
		}

		// Plays one slot per point, each started 0.6 seconds after the previous one: exp 3 plays
		// at 0, 0.6 and 1.2 seconds. Each slot hides after 0.8 seconds, so consecutive slots
		// overlap briefly.
		for (int i = 0; i < exp; ++i)
		{
			float time = i * 0.6f;
			this.Invoke("PalyGainExpAni", time);
		}
	}

	private void PalyGainExpAni()
	{
		GameObject obj = this.expAniList[this.m_gainExpAniIndex];
		if (obj == null)
		{
			return;
		}

		obj.SetActive(true);

		UILabel label = obj.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.gameObject.SetActive(false);
		}

		// The slot index is passed by value before it is incremented, so the coroutine hides the
		// same slot it showed.
		StartCoroutine(this.StopGainExpAni(this.m_gainExpAniIndex));

		this.m_gainExpAniIndex++;
		if (this.m_gainExpAniIndex >= this.expAniList.Count)
		{
			this.m_gainExpAniIndex = 0;
		}
	}

	private IEnumerator StopGainExpAni(int gainExpAniIndex)
	{
		yield return new WaitForSeconds(0.8f);

		if (this.m_gainExpAniIndex < this.expAniList.Count)
		{
			foreach (TweenAlpha ta in this.m_expTAList[gainExpAniIndex])
			{
				if (ta == null)
				{
					continue;
				}
				ta.ResetToBeginning();
			}

			TweenPosition tp = this.m_expTPList[gainExpAniIndex];
			if (tp != null)
			{
				tp.ResetToBeginning();
			}

			GameObject obj = this.expAniList[gainExpAniIndex];
			if (obj != null)
			{
				obj.SetActive(false);
			}
		}
	}

	/// <summary>
	/// 돈 획득 에니메이션 보여주기
	/// </summary>
	/// <param name="money"></param>
	public void ShowGainMoneyAni(int money)
	{
		// Money effects are skipped entirely while the game flag isNoMoneyToPromotion is set.
		if(GameManager.instance.isNoMoneyToPromotion)
		{
			return;
		}

		for (int i = 0; i < money; ++i)
		{
			float time = i * 0.6f;
			this.Invoke("PalyGainMoneyAni", time);
		}
	}

	private void PalyGainMoneyAni()
	{
		// Guards against an empty pool; the index itself wraps further below.
		if (this.m_gainMoneyAniIndex >= this.moneyAniList.Count)
		{
			return;
		}

		GameObject obj = this.moneyAniList[this.m_gainMoneyAniIndex];
		if (obj == null)
		{
			return;
		}

		obj.SetActive(true);

		UILabel label = obj.GetComponentInChildren<UILabel>();
		if (label != null)
		{
			label.gameObject.SetActive(false);
		}

		StartCoroutine(this.StopGainMoneyAni(this.m_gainMoneyAniIndex));

		this.m_gainMoneyAniIndex++;
		if (this.m_gainMoneyAniIndex >= this.moneyAniList.Count)
		{
			this.m_gainMoneyAniIndex = 0;
		}
        // Integer Random.Range excludes its upper bound, so each of the three coin sounds is
        // equally likely.
        int random = Random.Range(0, 3);
        switch (random)
        {
            case 0:
                SoundManager.instance.PlayEffect(eEffectSoundType.Coin1);
                break;
            case 1:
                SoundManager.instance.PlayEffect(eEffectSoundType.Coin2);
                break;
            case 2:
                SoundManager.instance.PlayEffect(eEffectSoundType.Coin3);
                break;
        }
    }

	private IEnumerator StopGainMoneyAni(int gainMoneyAniIndex)
	{
		yield return new WaitForSeconds(0.8f);

		if (this.m_gainMoneyAniIndex < this.moneyAniList.Count)
		{
			foreach (TweenAlpha ta in this.m_moneyTAList[gainMoneyAniIndex])
			{
				if (ta == null)
				{
					continue;
				}
				ta.ResetToBeginning();
			}

			TweenPosition tp = this.m_moneyTPList[gainMoneyAniIndex];
			if (tp != null)
			{
				tp.ResetToBeginning();
			}

			GameObject obj = this.moneyAniList[gainMoneyAniIndex];
			if (obj != null)
			{
				obj.SetActive(false);
			}
		}
	}

	#endregion

	#region hard work animation method
	public void ShowHardWorkAni()
	{
		if(this.m_isShowHardWork)
		{
			return;
		}

		// Set before the tweens start, so a second call during playback is ignored.
		this.m_isShowHardWork = true;

		for (int i = 0; i < this.m_hardWorkTAList.Count; ++i)
		{
			TweenAlpha ta = this.m_hardWorkTAList[i];
			if (ta != null)
			{
				ta.PlayForward();
			}
		}

		for (int i = 0; i < this.m_hardWorkTPList.Count; ++i)
		{
			TweenPosition tp = this.m_hardWorkTPList[i];
			if (tp != null)
			{
				tp.PlayForward();
			}
		}

		for (int i = 0; i < this.hardWorkAniList.Count; ++i)
		{
			UISprite sprite = this.hardWorkAniList[i];
			if (sprite != null)
			{
				sprite.gameObject.SetActive(true);
			}
		}
	}

	public void OnFinishedHardWorkAni()
	{
		this.m_isShowHardWork = false;

		for (int i = 0; i < this.m_hardWorkTAList.Count; ++i)
		{
			TweenAlpha ta = this.m_hardWorkTAList[i];
			if (ta != null)
			{
				ta.ResetToBeginning();
			}
		}

		for (int i = 0; i < this.m_hardWorkTPList.Count; ++i)
		{
			TweenPosition tp = this.m_hardWorkTPList[i];
			if (tp != null)
			{
				tp.ResetToBeginning();
			}
		}

		for (int i = 0; i < this.hardWorkAniList.Count; ++i)
		{
			UISprite sprite = this.hardWorkAniList[i];
			if (sprite != null)
			{
				sprite.gameObject.SetActive(false);
				// Leaves the sprites fully transparent as well as inactive after the effect ends.
				sprite.color = new Color(1, 1, 1, 0);
			}
		}
	}
    #endregion
}
