/*
 * Checks single popups and the loader scene after a fresh boot and one second of running:
 * CommonPopup's button groups and callbacks, GameEndPopup's title and the values it hands back on
 * OK, and the Loading scene moving on to the scene number set on GameManager. A popup is removed
 * on the Step after its click, so the removal checks follow Engine.Step.
 */
using UnityEngine;
using Xunit;

public class PopupTests
{
	private static void Boot()
	{
		Program.Boot(TestSupport.FreshStart());
		Engine.Run(1f);
	}

	[Fact]
	public void CommonPopupOkRunsItsActionAndCancelDoesNot()
	{
		Boot();
		int runs = 0, closes = 0;

		CommonPopup popup = PopupManager.instance.Show<CommonPopup>();
		popup.Init("Title", "Desc", "Sub", () => runs++, CommonPopup.ButtonType.Two);
		popup.SetCloseCallback(() => closes++);
		Assert.True(popup.twoGroup.activeSelf && !popup.oneGroup.activeSelf);
		popup.OnClickCancel();
		// Cancel runs the close callback but not the action.
		Engine.Step();
		Assert.Equal(0, runs);
		Assert.Equal(1, closes);
		Assert.False(PopupManager.instance.IsContainPopup<CommonPopup>());

		popup = PopupManager.instance.Show<CommonPopup>();
		popup.Init("Title", "Desc", "Sub", () => runs++);
		popup.SetCloseCallback(() => closes++);
		Assert.True(popup.oneGroup.activeSelf && !popup.twoGroup.activeSelf);
		popup.OnClickOk();
		Engine.Step();
		Assert.Equal(1, runs);
		Assert.Equal(2, closes);
		Assert.False(PopupManager.instance.IsContainPopup<CommonPopup>());
	}

	[Fact]
	public void GameEndPopupHandsBackItsValuesInTheCallbacksOrder()
	{
		Boot();
		string got = null;

		GameEndPopup popup = PopupManager.instance.Show<GameEndPopup>();
		popup.Init(eGameEndType.OverWork, 8, "Manager", eSubGrade.Angel, 1500, 80f, 83f,
			(type, index, prev, next, grade, subGrade, pay) => got = string.Join("|", type, index, prev, next, grade, subGrade, pay));
		Assert.Equal("Burned Out", popup.titleLabel.text);
		Assert.Null(got);

		popup.OnClickOk();
		Engine.Step();
		// The values come back in Init's order, with the floats 80f and 83f printed as 80 and 83.
		Assert.Equal("OverWork|8|80|83|Manager|Angel|1500", got);
		Assert.False(PopupManager.instance.IsContainPopup<GameEndPopup>());
	}

	[Fact]
	public void LoaderSceneLoadsTheNextSceneItIsGiven()
	{
		Boot();
		GameManager.instance.SetPrevSceneNum(3);
		GameManager.instance.SetNextSceneNum(1);
		// Scene 2 shows Loading first; two seconds later the scene set as next, 1, has loaded,
		// named Opening.
		Application.LoadLevel(2);
		Engine.Step();
		Assert.Equal("Loading", Application.loadedLevelName);

		Engine.Run(2f);
		Assert.Equal("Opening", Application.loadedLevelName);
	}
}
