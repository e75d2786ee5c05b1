/*
 * Runs the top HUD bar. Awake takes the shared player record from GameManager once. Refresh writes
 * level, grade, money, HP, experience and promotion figures into NGUI labels and bars, and
 * switches between the employer and employee layouts based on grade. Update runs a frame timer
 * that adds HP every hpChargingTime seconds while HP is below maximum. The click handlers play
 * sounds and a tween for each button, pause the game for popups and resume it on close, and pass
 * shop and game-end events to callbacks set by the owner; each OnFinished method rewinds the tween
 * its matching click started.
 */
using UnityEngine;
using System.Collections.Generic;

public class UITop : MonoBehaviour {

    /// <summary>
    /// Fill is the player's experience divided by the experience that the current grade's data
    /// requires; see Refresh.
    /// </summary>
    public UISprite exProgressBar;
    public UISprite hpProgressBar;

    //HUD
    public UILabel levelLabel;
    public UILabel levelShadowLabel;
    public UILabel moneyLabel;

    public UILabel hpStatusLabel;
    public UILabel exStatusLabel;
    public UILabel promotionPercentLabel;

    public UILabel gradeLabel;

    public UILabel levelTextLabel;
    public UILabel experienceTextLabel;
    public UILabel gradeTextLabel;

    public UILabel HPTextLabel;
    public UILabel myCompanyLabel;
    public UILabel myCompanyShadowLabel;

    public UIButton btnVolunteer;

    public GameObject otherCompany;
    public GameObject myCompany;
    //button
    public List<TweenPosition> btnTPList;

    /// <summary>
    /// Seconds counted by Update since the last recharge. It starts at one frame's deltaTime, not
    /// zero.
    /// </summary>
    private float m_time;
    /// <summary>
    /// Threshold that m_time must pass before the next recharge: one frame's deltaTime plus
    /// hpChargingTime, which is read again at every recharge.
    /// </summary>
    private float m_passTime;
    /// <summary>
    /// Set by Refresh to true when HP is below maximum and to false when HP equals maximum. It
    /// keeps its old value when HP is above maximum. Update does nothing while it is false.
    /// </summary>
    private bool m_isHPRechargingTime;

    /// <summary>
    /// Shared player record read once here. Every HUD value comes from it, and AddHP in Update
    /// changes it directly.
    /// </summary>
    PlayerInfo m_myPlayerInfo;

    /// <summary>
    /// All three callbacks stay null until the owner sets them. Every use checks for null, so an
    /// unset callback makes that action a no-op.
    /// </summary>
    private ShowShopCallback m_showShopCallback = null;
    private GameEndCallback m_gameEndCallback = null;
    private AchievementClearCallback m_AchievementClearCallback = null;
    public delegate void ShowShopCallback();
    public delegate void GameEndCallback(eGameEndType _type, int _index);
    public delegate void AchievementClearCallback(string _id);

    /// <summary>
    /// Localized prefix placed before the promotion percentage; it is loaded once so Refresh
    /// doesn't look it up each time.
    /// </summary>
    string m_promotionPercentStr = string.Empty;

    //========================================================================================================
    void Awake()
    {
        // Must come first, because every later step in Awake and the Refresh call at its end read
        // this reference.
        m_myPlayerInfo = GameManager.instance.myPlayerInfo;

        // Seeds the recharge timer; Update counts m_time up to m_passTime, so the first recharge
        // comes after about hpChargingTime seconds of unpaused frames.
        m_time = Time.deltaTime;
        m_passTime = Time.deltaTime + m_myPlayerInfo.hpChargingTime;
        levelLabel.text = m_myPlayerInfo.level.ToString();
        levelShadowLabel.text = m_myPlayerInfo.level.ToString();

        // Starting layout is the employee one; Refresh at the end of Awake picks the real layout
        // from the player's grade.
        otherCompany.SetActive(true);
        experienceTextLabel.text = LocalizeManager.instance.Get("UITop_Experience");
        gradeTextLabel.text = LocalizeManager.instance.Get("UITop_GradeText");
        HPTextLabel.text = LocalizeManager.instance.Get("UITop_HPText");
        myCompanyLabel.text = LocalizeManager.instance.Get("UITop_MyCompany");
        myCompanyShadowLabel.text = LocalizeManager.instance.Get("UITop_MyCompany");
        myCompany.SetActive(false);

        m_promotionPercentStr = LocalizeManager.instance.Get("UITop_Percent");

        //top UI button
        for (int i = 0; i < btnTPList.Count; i++)
        {
            // Pins each tween to its button: from becomes the button's current position, and to
            // keeps its own y and z but takes the current x, so the click tween moves the button
            // only in y and z.
            TweenPosition tPosition = btnTPList[i];
            tPosition.from = tPosition.transform.localPosition;
            Vector3 pos = tPosition.to;
            pos.x = tPosition.transform.localPosition.x;
            tPosition.to = pos;
        }

        switch(LocalizeManager.instance.currLanguage)
        {
            case LocalizeManager.eLanguageType.English:
                {
                    string levelStr = m_myPlayerInfo.level.ToString();
                    // Picks the English ordinal from the level's digits. For example "1" and "21"
                    // give "st Co.", "2" gives "nd Co." and "3" gives "rd Co.". "11", "12" and
                    // "13" fail their exclusion checks and fall through to the localized text, as
                    // do all other endings.
                    if(levelStr.Equals("11") == false && levelStr.EndsWith("1"))
                    {
                        levelTextLabel.text = "st Co.";
                    }
                    else if (levelStr.Equals("12") == false && levelStr.EndsWith("2"))
                    {
                        levelTextLabel.text = "nd Co.";
                    }
                    else if(levelStr.Equals("13") == false && levelStr.EndsWith("3"))
                    {
                        levelTextLabel.text = "rd Co.";
                    }
                    else
                    {
                        levelTextLabel.text = LocalizeManager.instance.Get("UITop_LevelText");
                    }

                    // Moves the level label and its shadow by the same 16 units so they stay
                    // aligned. The shift is relative to the scene position and is applied once per
                    // Awake.
                    Vector3 pos = levelLabel.transform.localPosition;
                    pos.x += 16;
                    levelLabel.transform.localPosition = pos;
                    pos = levelShadowLabel.transform.localPosition;
                    pos.x += 16;
                    levelShadowLabel.transform.localPosition = pos;
                }
                break;
            case LocalizeManager.eLanguageType.Japanese:
                {
                    levelTextLabel.text = LocalizeManager.instance.Get("UITop_LevelText");
                    // Japanese moves both level labels 4 units left instead of right.
                    Vector3 pos = levelLabel.transform.localPosition;
                    pos.x -= 4;
                    levelLabel.transform.localPosition = pos;
                    pos = levelShadowLabel.transform.localPosition;
                    pos.x -= 4;
                    levelShadowLabel.transform.localPosition = pos;
                }
                break;
            default:
                {
                    levelTextLabel.text = LocalizeManager.instance.Get("UITop_LevelText");
                    Vector3 pos = levelLabel.transform.localPosition;
                    pos.x += 16;
                    levelLabel.transform.localPosition = pos;
                    pos = levelShadowLabel.transform.localPosition;
                    pos.x += 16;
                    levelShadowLabel.transform.localPosition = pos;
                }
                break;
        }

        //UITop 초기화
        Refresh();
    }

    //========================================================================================================
    void Update()
    {
        // While paused m_time does not advance, so paused time never counts toward a recharge.
        if (GameManager.instance.isGamePause) return;

        if (m_isHPRechargingTime == false)
        {
            return;
        }

        // With hpChargingTime 3 at 60 fps (deltaTime about 0.0167), m_passTime starts near 3.0167.
        // m_time gains one frame per Update and passes it after about 180 frames; one
        // hpChargeQuantity is then added and both values restart from that frame's deltaTime.
        if (m_time > m_passTime)
        {
            m_time = Time.deltaTime;
            m_passTime = Time.deltaTime + m_myPlayerInfo.hpChargingTime;

            m_myPlayerInfo.AddHP(m_myPlayerInfo.hpChargeQuantity);

            // Refresh redraws the bars and re-evaluates m_isHPRechargingTime, which stops this
            // timer once HP lands exactly on maximum.
            Refresh();
        }
        else
        {
            m_time += Time.deltaTime;
        }
    }

    //========================================================================================================
    public void SetAchievementClearCallback(AchievementClearCallback callback)
    {
        m_AchievementClearCallback = callback;
    }

    //========================================================================================================
    public void Refresh()
    {
        // Once the game has ended the HUD stays as it was, and the recharge flag is not updated
        // either.
        if (GameManager.instance.isGameEnd) return;

        GradeData gradeData = GameManager.instance.GetMyGradeData();
        // The bars use the raw ratios, while the status labels below clamp their numbers.
        exProgressBar.fillAmount = (float)m_myPlayerInfo.experience / (float)gradeData.experience;
        hpProgressBar.fillAmount = (float)m_myPlayerInfo.hp / (float)m_myPlayerInfo.maxHP;

        gradeLabel.text = m_myPlayerInfo.GetMyGradeName();
        moneyLabel.text = m_myPlayerInfo.money.ToString();

        // Caps the shown percentage; a promotionPercent of 130 is shown as the prefix followed by
        // "100%".
        if (m_myPlayerInfo.promotionPercent > 100)
        {
            promotionPercentLabel.text = m_promotionPercentStr + "100%";
        }
        else
        {
            promotionPercentLabel.text = m_promotionPercentStr + m_myPlayerInfo.promotionPercent.ToString() + "%";
        }

        // hp 120 with maxHP 100 is shown as "100/100".
        if (m_myPlayerInfo.hp > m_myPlayerInfo.maxHP)
        {
            hpStatusLabel.text = m_myPlayerInfo.maxHP + "/" + m_myPlayerInfo.maxHP;
        }
        else
        {
            hpStatusLabel.text = m_myPlayerInfo.hp + "/" + m_myPlayerInfo.maxHP;
        }

        if (m_myPlayerInfo.experience > gradeData.experience)
        {
            exStatusLabel.text = gradeData.experience + "/" + gradeData.experience;
        }
        else
        {
            exStatusLabel.text = m_myPlayerInfo.experience + "/" + gradeData.experience;
        }

        // HP above maximum matches neither branch, so the flag keeps its previous value.
        if (m_myPlayerInfo.hp < m_myPlayerInfo.maxHP)
        {
            m_isHPRechargingTime = true;
        }
        else if (m_myPlayerInfo.hp == m_myPlayerInfo.maxHP)
        {
            m_isHPRechargingTime = false;
        }

        // The employer grade shows the volunteer button and the own-company badge and hides the
        // promotion percentage. Every other grade gets the reverse.
        if (m_myPlayerInfo.grade == (int)eGrade.Employer)
        {
            btnVolunteer.gameObject.SetActive(true);
            promotionPercentLabel.gameObject.SetActive(false);

            myCompany.SetActive(true);
            otherCompany.SetActive(false);
        }
        else
        {
            btnVolunteer.gameObject.SetActive(false);
            promotionPercentLabel.gameObject.SetActive(true);

            myCompany.SetActive(false);
            otherCompany.SetActive(true);
        }
    }

    //========================================================================================================
    public void SetShowShopCallback(ShowShopCallback callback)
    {
        m_showShopCallback = callback;
    }

    //========================================================================================================
    public void SetGameEndCallback(GameEndCallback callback)
    {
        m_gameEndCallback = callback;
    }

    //========================================================================================================
    public void OnClickSetting()
    {
        // During fever time this button is ignored before any sound, tween or pause happens.
        if (GameManager.instance.isFeverTime) return;

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        // The game is paused before a popup opens. On both paths below it resumes only when the
        // setting popup closes.
        GameManager.instance.SetGamePause();

        btnTPList[0].enabled = true;
        btnTPList[0].PlayForward();

        // Tutorial 9 is shown on the first press only. Its close callback marks it as seen and
        // then opens the setting popup, so on that path the settings always follow the tutorial.
        if(GameManager.instance.GetTutorialCheck(9) == false)
        {
            TutorialPopup tutorialPopup = PopupManager.instance.Show<TutorialPopup>(false);
            tutorialPopup.Init(9);
            tutorialPopup.SetCloseCallback(() =>
            {
                GameManager.instance.SetTutorialCheck(9, true);

                SettingPopup settingPopup = PopupManager.instance.Show<SettingPopup>(true);
                settingPopup.SetCloseCallback(() =>
                {
                    GameManager.instance.SetGameResume();
                });
            });
        }
        else
        {
            SettingPopup settingPopup = PopupManager.instance.Show<SettingPopup>(true);
            settingPopup.SetCloseCallback(() =>
            {
                GameManager.instance.SetGameResume();
            });
        }
    }

    //========================================================================================================
    public void OnClickGoldPlus()
    {
        if (GameManager.instance.isFeverTime) return;

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        // This button does not pause the game; it only plays its tween and fires the shop
        // callback.
        btnTPList[1].enabled = true;
        btnTPList[1].PlayForward();

        if (m_showShopCallback != null)
        {
            m_showShopCallback();
        }

    }

    //========================================================================================================
    public void OnClickVolunteer()
    {
        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        // The game is paused while the popup is open; a refusal resumes it, the ending keeps it.
        GameManager.instance.SetGamePause();

        btnTPList[2].enabled = true;
        btnTPList[2].PlayForward();

        // The action passed to Init reports the volunteered-retirement ending with the fixed index
        // 17 through m_gameEndCallback. If no callback is set, that action does nothing.
        CommonPopup commonPopup = PopupManager.instance.Show<CommonPopup>(true);
        commonPopup.Init(
            LocalizeManager.instance.Get("VoluntaryRetirement"),
            LocalizeManager.instance.Get("VoluntaryRetirementDesc"),
            string.Empty,
            () =>
            {
                if (m_gameEndCallback != null)
                {
                    m_gameEndCallback(eGameEndType.VolunteeredRetirement, 17);
                }
            }
        );
        commonPopup.SetCloseCallback(() =>
        {
            if (!GameManager.instance.isGameEnd)
            {
                GameManager.instance.SetGameResume();
            }
        });
    }

    //========================================================================================================
    public void OnClickRanking()
    {
        if (GameManager.instance.isFeverTime) return;

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);

        // Same pause pattern as settings: paused now, resumed by the ranking popup's close
        // callback.
        GameManager.instance.SetGamePause();

        btnTPList[3].enabled = true;
        btnTPList[3].PlayForward();

        RankingPopup rankingPopup = PopupManager.instance.Show<RankingPopup>(true);
        rankingPopup.SetCloseCallback(() =>
        {
            GameManager.instance.SetGameResume();
        });
    }

    //========================================================================================================
    public void OnClickCamera()
    {
        if (GameManager.instance.isFeverTime) return;
        // Further presses return here while GameManager reports isClickCamera.
        if (GameManager.instance.isClickCamera) return;

        SoundManager.instance.PlayEffect(eEffectSoundType.TopButtonClick);
        SoundManager.instance.PlayEffect(eEffectSoundType.CameraClick);

        btnTPList[4].enabled = true;
        btnTPList[4].PlayForward();

        // If GameManager's company-secret-spill ending check passes, the ending is reported, the
        // spill event is flagged and the achievement callback may fire. Otherwise the press goes
        // to GameManager's regular camera handling.
        if (GameManager.instance.CheckGameEnd(eGameEndType.CompanySecretSpill, 11) == true)
        {
            if (m_gameEndCallback != null)
            {
                m_gameEndCallback(eGameEndType.CompanySecretSpill, 11);
            }

            GameManager.instance.SetCompanySecretSpillEvent(true);

            // The achievement callback fires only when it is set and IsAchievementUpdateOk returns
            // false.
            if (m_AchievementClearCallback != null && GameManager.instance.IsAchievementUpdateOk("ACHIEVEMENT_ID_PLACEHOLDER") == false)
            {
                m_AchievementClearCallback("achievement_employers_secret");
            }
        }
        else
        {
            GameManager.instance.OnClickCamera();
        }
    }

    //========================================================================================================
    public void OnClickShop()
    {
        if (GameManager.instance.isFeverTime) return;

        // Opens the same shop callback as OnClickGoldPlus, but with the menu sound and no tween.
        SoundManager.instance.PlayEffect(eEffectSoundType.MenuClick);

        if (m_showShopCallback != null)
        {
            m_showShopCallback();
        }
    }

    //========================================================================================================
    public void OnFinishedClickSetting()
    {
        // Rewinding and then disabling the tween leaves the button at its start position, so the
        // next PlayForward runs from the beginning.
        btnTPList[0].ResetToBeginning();
        btnTPList[0].enabled = false;
    }

    //========================================================================================================
    public void OnFinishedClickGoldPlus()
    {
        // Same rewind for the gold-plus tween at index 1.
        btnTPList[1].ResetToBeginning();
        btnTPList[1].enabled = false;
    }

    //========================================================================================================
    public void OnFinishedClickVolunteer()
    {
        // Same rewind for the volunteer tween at index 2.
        btnTPList[2].ResetToBeginning();
        btnTPList[2].enabled = false;
    }

    //========================================================================================================
    public void OnFinishedClickRanking()
    {
        // Same rewind for the ranking tween at index 3.
        btnTPList[3].ResetToBeginning();
        btnTPList[3].enabled = false;
    }

    //========================================================================================================
    public void OnFinishedClickCamera()
    {
        // Same rewind for the camera tween at index 4.
        btnTPList[4].ResetToBeginning();
        btnTPList[4].enabled = false;
    }
}
