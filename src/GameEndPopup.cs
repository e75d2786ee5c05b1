/*
 * Shows an ending's title, the final grade, the severance pay and how the ending's survival
 * percent changes. On OK it closes and passes every value from Init back through onClose, so the
 * caller can continue without keeping its own copy.
 */
using System;
using UnityEngine;

/// <summary>
/// Announces an ending. onClose gets the inputs back as type, index, prevPercent, nextPercent,
/// gradeStr, subGrade, severancePay.
/// </summary>
public class GameEndPopup : UIBase
{
	public UILabel titleLabel;
	public UILabel titleShadowLabel;
	public UILabel gradeLabel;
	public UILabel severancePayLabel;
	public UILabel percentLabel;

	private eGameEndType m_type;
	private int m_index;
	private string m_gradeStr;
	private eSubGrade m_subGrade;
	private int m_severancePay;
	private float m_prevPercent;
	private float m_nextPercent;
	private Action<eGameEndType, int, float, float, string, eSubGrade, int> m_onClose;

	public void Init(eGameEndType type, int index, string gradeStr, eSubGrade subGrade, int severancePay, float prevPercent, float nextPercent, Action<eGameEndType, int, float, float, string, eSubGrade, int> onClose)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_type = type;
		m_index = index;
		m_gradeStr = gradeStr;
		m_subGrade = subGrade;
		m_severancePay = severancePay;
		m_prevPercent = prevPercent;
		m_nextPercent = nextPercent;
		m_onClose = onClose;

		// The title comes from the retirement row, not from the end type. An AdventureFail ending
		// therefore shows the title of its own adventure's row.
		int retirementIndex = Singleton<GameManager>.instance.GetRetirementIndex(type, index);
		titleLabel.text = Singleton<LocalizeManager>.instance.Get(string.Format("RetirementTitle{0:00}", retirementIndex));
		titleShadowLabel.text = titleLabel.text;

		// The localized FinalGrade text is a format string, and gradeStr fills its {0}.
		gradeLabel.text = string.Format(Singleton<LocalizeManager>.instance.Get("FinalGrade"), gradeStr);
		severancePayLabel.text = Singleton<LocalizeManager>.instance.Get("SeverancePay") + severancePay;

		// Both percents use default float formatting. For example, 12.5 and 15 are shown as "12.5%
		// -> 15%".
		percentLabel.text = Singleton<LocalizeManager>.instance.Get("SurvivalPercent") + string.Format("{0}% -> {1}%", prevPercent, nextPercent);
	}

	public void OnClickOk()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);

		Close();

		if(m_onClose != null)
		{
			m_onClose(m_type, m_index, m_prevPercent, m_nextPercent, m_gradeStr, m_subGrade, m_severancePay);
		}
	}
}
