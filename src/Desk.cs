using UnityEngine;

/// <summary>
/// One desk per grade, holding the work items handed to it. GameMain keeps them in deskList,
/// indexed by grade minus one.
/// </summary>
public class Desk : MonoBehaviour
{
	public delegate void ClickMyDeskCallback();
	public delegate void RemoveWorkCallback(int _grade, int _workCount, int _remainWorkCount, int _rewardMoney, int _rewardExp);

	public int m_workCount;

	public void AddWork(eGrade grade, int count)
	{
		throw new System.NotImplementedException();
	}

	public void DoWork()
	{
		throw new System.NotImplementedException();
	}

	public void Clear()
	{
		throw new System.NotImplementedException();
	}

	// The work list as "grade,..." text; SetWorkListStr takes the same text back.
	public string GetWorkListStr()
	{
		throw new System.NotImplementedException();
	}

	public void SetWorkListStr(string str)
	{
		throw new System.NotImplementedException();
	}

	public void HardWorkLowRank()
	{
		throw new System.NotImplementedException();
	}

	public void StartFeverTime()
	{
		throw new System.NotImplementedException();
	}

	public void EndFeverTime()
	{
		throw new System.NotImplementedException();
	}

	public void SetClickMyDeskCallback(ClickMyDeskCallback callback)
	{
		throw new System.NotImplementedException();
	}

	public void SetRemoveWorkCallback(RemoveWorkCallback callback)
	{
		throw new System.NotImplementedException();
	}
}
