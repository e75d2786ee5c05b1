using UnityEngine;

/// <summary>
/// One weather effect object in GameMain's m_weatherEffectArr: a particle sprite that falls down
/// the screen and starts again at the top. Each index has its own column and starting height.
/// </summary>
public class JEWeatherAnimation : MonoBehaviour
{
	// Local y of the top and bottom of the screen.
	private const float TOP_Y = 640f;
	private const float BOTTOM_Y = -640f;
	// Index 0 starts at the left edge; each next index one gap right of it and lower.
	private const float LEFT_X = -300f;
	private const float GAP_X = 150f;
	private const float GAP_Y = 250f;
	// Fall speeds in units per second.
	private const float RAIN_SPEED = 900f;
	private const float FLOAT_SPEED = 150f;

	public UISprite effectSprite;

	private float m_speed;

	private void Update()
	{
		if (m_speed <= 0f)
		{
			return;
		}

		Vector3 pos = transform.localPosition;
		pos.y -= m_speed * Time.deltaTime;
		if (pos.y < BOTTOM_Y)
		{
			pos.y = TOP_Y;
		}
		transform.localPosition = pos;
	}

	// The sprite is named after the effect, e.g. "WeatherEffectRain".
	public void Init(eWeatherType type, int index)
	{
		effectSprite.spriteName = "WeatherEffect" + type;
		m_speed = (type == eWeatherType.Rain) ? RAIN_SPEED : FLOAT_SPEED;
		transform.localPosition = new Vector3(LEFT_X + index * GAP_X, TOP_Y - index * GAP_Y, 0f);
	}
}
