using System;
using UnityEngine;

/// <summary>
/// The employer who walks in at the start of fever time. Fever time lasts while the employer walks
/// in, stands at the employer's place and walks out again; then the finish action runs.
/// </summary>
public class EmployerCharacter : MonoBehaviour
{
	// Seconds of each walk and of the stay.
	private const float WALK_TIME = 3f;
	private const float STAY_TIME = 10f;
	// The door is this far to the right of the employer's place.
	private const float DOOR_POS_X = 600f;

	private enum eWalkState
	{
		None,
		WalkIn,
		Stay,
		WalkOut,
	}

	private eWalkState m_state = eWalkState.None;
	private float m_time;
	private Vector3 m_standPos;
	private Vector3 m_doorPos;

	private Action m_finishAction;

	private void Update()
	{
		if (m_state == eWalkState.None || Singleton<GameManager>.instance.isGamePause)
		{
			return;
		}

		m_time += Time.deltaTime;
		switch (m_state)
		{
			case eWalkState.WalkIn:
				transform.localPosition = Vector3.Lerp(m_doorPos, m_standPos, m_time / WALK_TIME);
				if (m_time >= WALK_TIME)
				{
					m_state = eWalkState.Stay;
					m_time = 0f;
				}
				break;
			case eWalkState.Stay:
				if (m_time >= STAY_TIME)
				{
					m_state = eWalkState.WalkOut;
					m_time = 0f;
				}
				break;
			case eWalkState.WalkOut:
				transform.localPosition = Vector3.Lerp(m_standPos, m_doorPos, m_time / WALK_TIME);
				if (m_time >= WALK_TIME)
				{
					m_state = eWalkState.None;
					if (m_finishAction != null)
					{
						m_finishAction();
					}
				}
				break;
		}
	}

	public void SetFinishAction(Action finishAction)
	{
		m_finishAction = finishAction;
	}

	public void StartWalkIn()
	{
		m_standPos = Singleton<GameManager>.instance.charPosArr[(int)eGrade.Employer - 1];
		m_doorPos = m_standPos;
		m_doorPos.x += DOOR_POS_X;

		transform.localPosition = m_doorPos;
		m_state = eWalkState.WalkIn;
		m_time = 0f;
	}
}
