using System.Linq;
using UnityEngine;
using Xunit;

public class LocalizeAndSoundTests
{
	[Fact]
	public void LanguageChoiceChangesTextsAndSurvivesRestart()
	{
		TestSupport.FreshStart();
		LocalizeManager.instance.Init();
		Assert.Equal(LocalizeManager.eLanguageType.English, LocalizeManager.instance.currLanguage);
		Assert.Equal("Quit Game", LocalizeManager.instance.Get("GameExit"));
		// An unknown key comes back as itself.
		Assert.Equal("NoSuchKey", LocalizeManager.instance.Get("NoSuchKey"));

		LocalizeManager.instance.SetCurrLanguage(LocalizeManager.eLanguageType.Korean);
		Assert.Equal("게임 종료", LocalizeManager.instance.Get("GameExit"));

		// A restart: everything is thrown away, the save folder stays.
		Engine.Reset();
		LocalizeManager.instance.Init();
		Assert.Equal(LocalizeManager.eLanguageType.Korean, LocalizeManager.instance.currLanguage);
		Assert.Equal("게임 종료", LocalizeManager.instance.Get("GameExit"));

		// A language without a table of its own shows English.
		LocalizeManager.instance.SetCurrLanguage(LocalizeManager.eLanguageType.German);
		Assert.Equal("Quit Game", LocalizeManager.instance.Get("GameExit"));
	}

	private static AudioSource Music(string name)
	{
		// Finds the AudioSource on the SoundManager whose clip has the given name; First throws if
		// none has it.
		return SoundManager.instance.GetComponents<AudioSource>().First(s => s.clip != null && s.clip.name == name);
	}

	[Fact]
	public void FadeReachesTargetVolumeInGivenTime()
	{
		TestSupport.FreshStart();
		GameManager.instance.SetSettingSound(true);
		SoundManager.instance.PlayBGM(eSceneType.StartMenu);
		AudioSource music = Music("StartMenu");
		Assert.True(music.isPlaying && music.loop);

		SoundManager.instance.StartVolumeDownBGM(eSceneType.StartMenu, 0.2f, 1f);
		// Half of the 1 s fade leaves the volume between start and target; the full second lands
		// on 0.2 to three decimals.
		Engine.Run(0.5f);
		Assert.InRange(music.volume, 0.25f, 0.95f);
		Engine.Run(0.5f);
		Assert.Equal(0.2f, music.volume, 3);
	}

	[Fact]
	public void NothingPlaysWithSoundOff()
	{
		TestSupport.FreshStart();
		GameManager.instance.SetSettingSound(false);
		SoundManager.instance.PlayBGM(eSceneType.GameMain);
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		// With sound off, no source plays and none has received a one-shot clip.
		Assert.All(SoundManager.instance.GetComponents<AudioSource>(), s => Assert.False(s.isPlaying || s.lastOneShot != null));

		GameManager.instance.SetSettingSound(true);
		SoundManager.instance.PlayEffect(eEffectSoundType.ButtonOk);
		Assert.Contains(SoundManager.instance.GetComponents<AudioSource>(), s => s.lastOneShot != null && s.lastOneShot.name == "ButtonOk");
	}
}
