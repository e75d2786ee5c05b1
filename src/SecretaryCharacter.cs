/*
 * Start gives the secretary a random sprite variant and a localized greeting. ShowText shows the
 * greeting for three seconds, then ResetText hides it and rewinds its tweens.
 */
using UnityEngine;

public class SecretaryCharacter : MonoBehaviour 
{
	public UILabel m_text;

	void Start()
	{
		UISprite sprite = transform.GetComponent<UISprite>();

		if(sprite == null)
		{
			Debug.Log("SecretaryCharacter:: Start - sprite is null.");
			return;
		}

		// Picks variant 01 to 03. Dropping the last two characters, as in "Character_04_02_1" to
		// "Character_04_02", gives the animation prefix.
		sprite.spriteName = string.Format("Character_04_{0:00}_1", Random.Range(1, 4));
		sprite.MakePixelPerfect_x5();
		
		transform.GetComponent<CharacterAnimation>().namePrefix = sprite.spriteName.Substring(0, sprite.spriteName.Length - 2);
		
		m_text.text = Singleton<LocalizeManager>.instance.Get("EmployerInComing");
	}

	public void ShowText()
	{
		m_text.gameObject.SetActive(true);
		Invoke("ResetText", 3f);
	}

	void ResetText()
	{
		m_text.gameObject.SetActive(false);

		TweenPosition tp = m_text.GetComponent<TweenPosition>();
		if(tp != null)
		{
			tp.ResetToBeginning();
		}
		
		TweenAlpha ta = m_text.GetComponent<TweenAlpha>();
		if(ta != null)
		{
			ta.ResetToBeginning();
		}
	}
}
