using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One desk per grade, holding the work items handed to it. GameMain keeps them in deskList,
/// indexed by grade minus one. Once DoWork is called the desk works through its items in Update:
/// the player's own desk at the player's pace, a lower-rank coworker's desk at that grade's pace.
/// </summary>
public class Desk : MonoBehaviour
{
	public delegate void ClickMyDeskCallback();
	public delegate void RemoveWorkCallback(int _grade, int _workCount, int _remainWorkCount, int _rewardMoney, int _rewardExp);

	// Work goes this many times faster in fever time.
	private const float FEVER_WORK_RATE = 2f;
	// The pile sprite has a look for up to this many items.
	private const int MAX_PILE_COUNT = 5;

	// Work handed over by one grade: the grade it came from and how many items are left.
	private class WorkItem
	{
		public eGrade grade;
		public int count;
	}

	public eGrade grade;
	public UISprite workPileSprite;

	// Items on the desk, all entries together.
	public int m_workCount;

	private List<WorkItem> m_workList = new List<WorkItem>();
	// Work done so far on the first item, against its work HP.
	private float m_progress;
	private bool m_isWorking;
	private bool m_isFeverTime;

	private ClickMyDeskCallback m_clickMyDeskCallback;
	private RemoveWorkCallback m_removeWorkCallback;

	private void Update()
	{
		if (!m_isWorking)
		{
			return;
		}

		PlayerInfo myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;
		float workPerSecond;
		if (IsMyDesk())
		{
			workPerSecond = myPlayerInfo.workAbility * myPlayerInfo.workSpeed;
		}
		else
		{
			workPerSecond = Singleton<GameManager>.instance.GetGradeData(grade).lowRankWorkAbility;
		}

		if (m_isFeverTime)
		{
			workPerSecond *= FEVER_WORK_RATE;
		}

		AddProgress(workPerSecond * Time.deltaTime);
	}

	public void AddWork(eGrade grade, int count)
	{
		// Work from the same grade as the last entry joins it.
		WorkItem last = (m_workList.Count > 0) ? m_workList[m_workList.Count - 1] : null;
		if (last != null && last.grade == grade)
		{
			last.count += count;
		}
		else
		{
			WorkItem item = new WorkItem();
			item.grade = grade;
			item.count = count;
			m_workList.Add(item);
		}

		m_workCount += count;
		RefreshWorkPile();
	}

	public void DoWork()
	{
		m_isWorking = (m_workCount > 0);
	}

	public void Clear()
	{
		m_workList.Clear();
		m_workCount = 0;
		m_progress = 0f;
		m_isWorking = false;
		RefreshWorkPile();
	}

	// The work list as "grade,..." text; SetWorkListStr takes the same text back.
	// Format: the desk's grade, then the grade and count of each entry, e.g. "1,3,2,4,1".
	public string GetWorkListStr()
	{
		if (m_workCount <= 0)
		{
			return string.Empty;
		}

		string str = ((int)grade).ToString();
		foreach (WorkItem item in m_workList)
		{
			str += "," + (int)item.grade + "," + item.count;
		}
		return str;
	}

	// The first field (the grade of the desk that wrote it) is skipped, so work can move to another desk.
	public void SetWorkListStr(string str)
	{
		Clear();

		string[] fields = str.Split(',');
		for (int i = 1; i + 1 < fields.Length; i += 2)
		{
			AddWork((eGrade)int.Parse(fields[i]), int.Parse(fields[i + 1]));
		}
	}

	public void HardWorkLowRank()
	{
		AddProgress(Singleton<GameManager>.instance.GetGradeData(grade).lowRankTouchWorkAbility);
	}

	public void StartFeverTime()
	{
		m_isFeverTime = true;
	}

	public void EndFeverTime()
	{
		m_isFeverTime = false;
	}

	public void SetClickMyDeskCallback(ClickMyDeskCallback callback)
	{
		m_clickMyDeskCallback = callback;
	}

	public void SetRemoveWorkCallback(RemoveWorkCallback callback)
	{
		m_removeWorkCallback = callback;
	}

	// A touch on the player's own desk does touchWorkAbility of work.
	public void OnClickDesk()
	{
		if (!IsMyDesk())
		{
			return;
		}

		if (Singleton<GameManager>.instance.isGamePause || Singleton<GameManager>.instance.isGameEnd)
		{
			return;
		}

		AddProgress(Singleton<GameManager>.instance.myPlayerInfo.touchWorkAbility);

		if (m_clickMyDeskCallback != null)
		{
			m_clickMyDeskCallback();
		}
	}

	private bool IsMyDesk()
	{
		return (int)grade == Singleton<GameManager>.instance.myPlayerInfo.grade;
	}

	// Finishes at most one item per call, so a callback that pauses the game stops the rest.
	private void AddProgress(float work)
	{
		if (m_workList.Count == 0)
		{
			return;
		}

		if (Singleton<GameManager>.instance.isGamePause || Singleton<GameManager>.instance.isGameEnd)
		{
			return;
		}

		m_progress += work;
		if (m_progress >= GetWorkHP(m_workList[0].grade))
		{
			m_progress -= GetWorkHP(m_workList[0].grade);
			FinishWork();
		}
	}

	// Work HP is the size of one item of the grade it came from.
	private int GetWorkHP(eGrade workGrade)
	{
		GradeData gradeData = Singleton<GameManager>.instance.GetGradeData(workGrade);
		return IsMyDesk() ? gradeData.workHP : gradeData.lowRankWorkHP;
	}

	private void FinishWork()
	{
		WorkItem item = m_workList[0];
		item.count--;
		if (item.count <= 0)
		{
			m_workList.RemoveAt(0);
		}

		m_workCount--;
		if (m_workCount <= 0)
		{
			m_progress = 0f;
			m_isWorking = false;
		}

		// The player's own work leaves their hand; a coworker's work only counts as processed.
		PlayerInfo myPlayerInfo = Singleton<GameManager>.instance.myPlayerInfo;
		if (IsMyDesk())
		{
			myPlayerInfo.RemoveWork(1);
		}
		else
		{
			myPlayerInfo.AddProcessingWorkCount(1);
		}

		RefreshWorkPile();

		// The callback comes last: it may clear this desk or move its work.
		if (m_removeWorkCallback != null)
		{
			GradeData gradeData = Singleton<GameManager>.instance.GetGradeData(item.grade);
			m_removeWorkCallback((int)grade, 1, m_workCount, gradeData.rewardMoney, gradeData.rewardExp);
		}
	}

	// The pile sprite is named by the item count, e.g. "DeskWork03", and hidden when empty.
	private void RefreshWorkPile()
	{
		workPileSprite.gameObject.SetActive(m_workCount > 0);
		if (m_workCount > 0)
		{
			workPileSprite.spriteName = string.Format("DeskWork{0:00}", (m_workCount < MAX_PILE_COUNT) ? m_workCount : MAX_PILE_COUNT);
		}
	}
}
