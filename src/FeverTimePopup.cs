/*
 * Runs a timed fever-time popup: Awake shows the first screen effect and schedules the second,
 * which plays sounds and schedules the finish step, which dims the backdrop and schedules the
 * slide-out and close. Each step is chained with Invoke by method name, so renaming a method
 * silently drops its scheduled step.
 */
using UnityEngine;

public class FeverTimePopup : UIBase {
	
	public UISprite screenEffect01;
	
	public UISprite screenEffect02;
	
	public UISprite m_blackBack;
	public UISprite m_img;
	public TweenPosition m_tp;
	
	void Awake()
	{
		Vector3 pos = m_tp.from;
		// The tweened object starts at x = 1000, beside its resting place.
		pos.x = 1000;
		m_tp.from = pos;
		
		screenEffect01.gameObject.SetActive(true);
		
		m_tp.transform.localPosition = m_tp.from;
		
		Invoke("ShowScreenEffect02", 1.0f);
	}
	
	public void Start()
	{
		m_img.spriteName = LocalizeManager.instance.Get("Img_FeverTimeText");
		m_img.MakePixelPerfect_x5();
		
		// Caps the localized image at 700 pixels wide after pixel-perfect sizing.
		if(m_img.width > 700)
		{
			m_img.width = 700;
		}
	}
	
	void ShowScreenEffect02()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.EmployerAppear);
		
		screenEffect02.gameObject.SetActive(true);
		
		Invoke("OnFinishedScreenEffect", 2.2f);
		
		Invoke("PlayEmployeeApperEffect", 0.9f);
	}
	
	void PlayEmployeeApperEffect()
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.EmployerAppear);
	}
	
	
	void OnFinishedScreenEffect()
	{
		SoundManager.instance.PlayBGM(eSceneType.StartMenu);
		
		screenEffect01.gameObject.SetActive(false);
		screenEffect02.gameObject.SetActive(false);
		
		
		m_blackBack.color = new Color(1, 1, 1, 0.8f);
		
		Invoke("ReverseTweenPosition", 1.5f);
	}
	
	void ReverseTweenPosition()
	{
		// Resetting from to zero before setting x = -1000 makes the reverse end at (-1000, 0, 0),
		// leaving on the opposite side.
		m_tp.from = Vector3.zero;
		Vector3 pos = m_tp.from;
		pos.x = -1000;
		m_tp.from = pos;
		m_tp.delay = 0;
		
		m_tp.PlayReverse();
		
		// Close runs one second later, after the slide-out.
		Invoke("Close", 1.0f);
	}
}
