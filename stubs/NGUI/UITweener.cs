// NGUI stand-in: UITweener and TweenPosition/TweenScale/TweenRotation/TweenAlpha, played once by the game time.
using System.Collections.Generic;
using UnityEngine;

// Animates only while enabled. Enabling it (or PlayForward/PlayReverse) plays from the current
// factor, delay seconds later; at the end it samples the end value, disables itself and runs onFinished.
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float m_factor;
	private float m_direction = 1f;
	private float m_startTime;

	public float tweenFactor
	{
		get { return m_factor; }
		set
		{
			m_factor = Mathf.Clamp01(value);
			OnUpdate(m_factor);
		}
	}

	protected abstract void OnUpdate(float factor);

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	// Rewinds to the start of the current direction; the next play waits for the delay again.
	public void ResetToBeginning()
	{
		m_factor = m_direction > 0f ? 0f : 1f;
		OnUpdate(m_factor);
		Begin();
	}

	private void Play(float direction)
	{
		m_direction = direction;
		enabled = true;
	}

	private void Begin()
	{
		m_startTime = Time.time + delay;
	}

	void OnEnable()
	{
		Begin();
	}

	void Update()
	{
		float elapsed = Time.time - m_startTime;
		if (elapsed < -0.0001f) return;
		float step = Mathf.Clamp(elapsed, 0f, Time.deltaTime);
		m_factor = duration > 0f ? Mathf.Clamp01(m_factor + m_direction * step / duration) : (m_direction > 0f ? 1f : 0f);
		bool finished = m_direction > 0f ? m_factor >= 0.99999f : m_factor <= 0.00001f;
		if (finished) m_factor = m_direction > 0f ? 1f : 0f;
		OnUpdate(m_factor);
		if (!finished) return;
		enabled = false;
		EventDelegate.Execute(onFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localPosition = Vector3.Lerp(from, to, factor);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor)
	{
		transform.localScale = Vector3.Lerp(from, to, factor);
	}
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor)
	{
		transform.localEulerAngles = Vector3.Lerp(from, to, factor);
	}
}

// Fades the alpha of the UIRect (widget or panel) on the same object.
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor)
	{
		UIRect rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
	}
}
