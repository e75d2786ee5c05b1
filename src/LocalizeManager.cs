using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Serves the texts of the chosen language from its string table, Resources/Localize/<language>:
/// one "key<TAB>text" per line, "\n" in a text standing for a line break. A language without a
/// table of its own shows English. The choice is kept in PlayerPrefs.
/// </summary>
public class LocalizeManager : Singleton<LocalizeManager>
{
	// The order of ChangeLanguagePopup's buttons, which steps through the values from English.
	public enum eLanguageType
	{
		English,
		Japanese,
		PortugueseBrazil,
		ChineseSimplified,
		ChineseTraditional,
		Spanish,
		PortuguesePortugal,
		French,
		Korean,
		Russian,
		Polish,
		SpanishMexico,
		German,
		Turkish1,
		Turkish2,
	}

	private const string LANGUAGE_PREFS_KEY = "Language";

	private eLanguageType m_currLanguage = eLanguageType.English;
	private Dictionary<string, string> m_textDic = new Dictionary<string, string>();

	public eLanguageType currLanguage
	{
		get { return m_currLanguage; }
	}

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void Init()
	{
		m_currLanguage = (eLanguageType)PlayerPrefs.GetInt(LANGUAGE_PREFS_KEY, (int)eLanguageType.English);
		LoadTable();
	}

	public void SetCurrLanguage(eLanguageType type)
	{
		m_currLanguage = type;
		PlayerPrefs.SetInt(LANGUAGE_PREFS_KEY, (int)type);
		PlayerPrefs.Save();
		LoadTable();
	}

	/// <summary>The text for the key in the current language, or the key itself when there is none.</summary>
	public string Get(string key)
	{
		string text;
		return m_textDic.TryGetValue(key, out text) ? text : key;
	}

	private void LoadTable()
	{
		TextAsset table = Resources.Load<TextAsset>("Localize/" + m_currLanguage.ToString());
		if (table == null)
		{
			table = Resources.Load<TextAsset>("Localize/" + eLanguageType.English.ToString());
		}

		m_textDic.Clear();
		foreach (string line in table.text.Split('\n'))
		{
			int tab = line.IndexOf('\t');
			if (tab < 0)
			{
				continue;
			}
			m_textDic[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
		}
	}
}
