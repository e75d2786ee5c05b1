/*
 * Shows a captured screenshot with a prompt and four share buttons. Init stores the texture and
 * one callback per button. Each button passes the stored texture to its callback when one was
 * given, then closes the popup either way.
 */
using System;
using UnityEngine;

public class ScreenShotPopup : UIBase
{
	public UILabel m_title;
	public UILabel m_titleShadow;
	public UILabel m_desc;
	public UITexture m_texture;

	private Texture2D m_screenShotTexture;
	private Action<Texture2D> m_clickTwitterAction;
	private Action<Texture2D> m_clickFaceBookAction;
	private Action<Texture2D> m_clickInstagramAction;
	private Action<Texture2D> m_clickEtcAction;
	
	public void Init(string title, Texture2D tex,
	                 Action<Texture2D> clickTwitterAction, Action<Texture2D> clickFaceBookAction, Action<Texture2D> clickInstagramAction, Action<Texture2D> clickEtcAction)
	{
		SoundManager.instance.PlayEffect(eEffectSoundType.PopupOpen);

		m_title.text = title;
		m_titleShadow.text = title;
		m_desc.text = Singleton<LocalizeManager>.instance.Get("YouWantToPost");
		
		m_screenShotTexture = tex;
		m_clickTwitterAction = clickTwitterAction;
		m_clickFaceBookAction = clickFaceBookAction;
		m_clickInstagramAction = clickInstagramAction;
		m_clickEtcAction = clickEtcAction;
		
		// The widget is fixed at 300 by 450 and depth 50, and its aspect follows the height.
		m_texture.mainTexture = tex;
		m_texture.depth = 50;
		m_texture.width = 300;
		m_texture.height = 450;
		m_texture.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
	}

	public void OnClickTwitter()
	{
		// A null callback is skipped, but the popup still closes.
		if(m_clickTwitterAction != null)
		{
			m_clickTwitterAction(m_screenShotTexture);
		}
		Close();
	}
	
	public void OnClickFaceBook()
	{
		if(m_clickFaceBookAction != null)
		{
			m_clickFaceBookAction(m_screenShotTexture);
		}
		Close();
	}
	
	public void OnClickInstagram()
	{
		if(m_clickInstagramAction != null)
		{
			m_clickInstagramAction(m_screenShotTexture);
		}
		Close();
	}
	
	public void OnClickEtc()
	{
		if(m_clickEtcAction != null)
		{
			m_clickEtcAction(m_screenShotTexture);
		}
		Close();
	}
}
