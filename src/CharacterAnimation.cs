using UnityEngine;

/// <summary>
/// Plays a character's sprite frames, the sprites whose names start with namePrefix:
/// namePrefix + "_1", "_2", ... up to frameCount, over and over while enabled.
/// </summary>
public class CharacterAnimation : MonoBehaviour
{
	public string namePrefix;
	public int frameCount = 2;
	public int framesPerSecond = 4;

	private UISprite m_sprite;
	private float m_delta;
	private int m_frame;

	private void Awake()
	{
		m_sprite = GetComponent<UISprite>();
	}

	private void Update()
	{
		if (string.IsNullOrEmpty(namePrefix) || framesPerSecond <= 0 || frameCount <= 0)
		{
			return;
		}

		m_delta += Time.deltaTime;
		float frameTime = 1f / framesPerSecond;
		if (m_delta < frameTime)
		{
			return;
		}

		m_delta -= frameTime;
		m_frame = (m_frame + 1) % frameCount;
		m_sprite.spriteName = namePrefix + "_" + (m_frame + 1);
	}
}
