/*
 * Tests Desk on its own, outside any scene, on a freshly booted career: the reward callback for
 * each finished item, saving and restoring the work list as a string, and how the player's desk
 * takes work out of the player's hand. Time passes through Engine.Run, so the desk's work moves
 * forward as it would in play.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OfficeTests
{
	// A new career (grade 1) and a desk of the given grade outside any scene.
	private static Desk NewDesk(eGrade grade)
	{
		// The boot comes first so that GameManager.instance and its player exist for the desk and
		// the assertions.
		Program.Boot(TestSupport.FreshStart());
		Desk desk = Builder.Make<Desk>(null, "Desk" + (int)grade);
		desk.grade = grade;
		return desk;
	}

	[Fact]
	public void DeskPaysEachItemsRewardUntilNoneRemain()
	{
		Desk desk = NewDesk(eGrade.Intern);
		var calls = new List<int[]>();
		desk.SetRemoveWorkCallback((grade, count, remain, money, exp) => calls.Add(new[] { grade, count, remain, money, exp }));
		desk.AddWork(eGrade.Employee, 3);
		desk.DoWork();

		Engine.Run(40f);

		GradeData data = GameManager.instance.GetGradeData(eGrade.Employee);
		Assert.Equal(3, calls.Count);
		for (int i = 0; i < 3; i++)
		{
			// The remaining count falls 2, 1, 0 over the three calls, and each call pays the
			// Employee reward: the grade of the work, not of the Intern desk.
			Assert.Equal(new[] { 1, 1, 2 - i, data.rewardMoney, data.rewardExp }, calls[i]);
		}
		Assert.Equal(0, desk.m_workCount);
	}

	[Fact]
	public void WorkListStrRestoresTheSameWork()
	{
		Desk desk = NewDesk(eGrade.Employee);
		desk.AddWork(eGrade.Intern, 3);
		desk.AddWork(eGrade.Intern, 1);
		desk.AddWork(eGrade.Manager, 2);
		string str = desk.GetWorkListStr();
		Assert.StartsWith("3,", str);

		Desk other = Builder.Make<Desk>(null, "Other");
		other.grade = eGrade.Employee;
		other.SetWorkListStr(str);
		// A desk restored from the string writes out the same string and holds all six items, 3 +
		// 1 + 2.
		Assert.Equal(str, other.GetWorkListStr());
		Assert.Equal(6, other.m_workCount);

		// After Clear the list writes out as an empty string.
		other.Clear();
		Assert.Equal(string.Empty, other.GetWorkListStr());
	}

	[Fact]
	public void PlayersDeskTakesWorkOutOfHandAndCountsItProcessed()
	{
		Desk desk = NewDesk(eGrade.Intern);
		PlayerInfo player = GameManager.instance.myPlayerInfo;
		int processed = player.processingWorkCount;
		// Two items in the player's hand match the two contract-employee items given to the desk.
		player.AddWork(2);
		desk.AddWork(eGrade.ContractEmployee, 2);
		desk.DoWork();

		// Work HP 12 at 2 a second: an item takes 6 seconds.
		Engine.Run(7f);
		// After 7 seconds one 6-second item is done, so one item leaves the hand and the processed
		// count rises by one.
		Assert.Equal(1, player.currWorkCount);
		Assert.Equal(processed + 1, player.processingWorkCount);

		// 2 of the next 12 are done; 4.6 seconds more make 11.2, and the touch's 1 finishes it.
		desk.OnClickDesk();
		Engine.Run(4.6f);
		Assert.Equal(0, player.currWorkCount);
		Assert.Equal(processed + 2, player.processingWorkCount);
	}
}
