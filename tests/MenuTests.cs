/*
 * Tests drive the main menu through the shared Play helper and Host commands, then check stored
 * PlayerPrefs values, which objects Shown finds and the text captured in the output writer. Each
 * test starts with Play, so later Host.Do calls in the same test act on the state left by earlier
 * steps.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static StartTests;

public class MenuTests
{

	[Fact]
	public void FirstStartTurnsSoundAndMusicOnLogsTheScreenAndLoadsAnAd()
	{
		var output = Play().ToString();
		Assert.Equal(1, PlayerPrefs.GetInt("SoundsOn"));
		Assert.Equal(1, PlayerPrefs.GetInt("MusicOn"));
		// On first start only the on buttons are found and both off buttons are absent.
		Assert.True(Shown("MusicOn") && Shown("SoundOn") && !Shown("MusicOff") && !Shown("SoundOff"));
		Assert.Contains("Analytics: screen Main Menu", output);
		Assert.Contains("interstitial loaded", output);
	}

	[Theory]
	[InlineData("MusicOn", "MusicOff", "MusicOn")]
	[InlineData("SoundOn", "SoundOff", "SoundsOn")]
	public void OnAndOffButtonsSwapAndStoreTheSetting(string on, string off, string key)
	{
		// Tapping an on button turns the setting off and stores 2; tapping the off button
		// afterwards stores 1 again.
		var output = Play("tap " + on, "wait 1");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.Equal(2, PlayerPrefs.GetInt(key));
		Assert.True(!Shown(on) && Shown(off));
		Host.Do("tap " + off);
		Host.Do("wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		Assert.True(Shown(on) && !Shown(off));
	}

	[Fact]
	public void StoredSettingsOtherThanOneOrTwoAreReset()
	{
		Play();
		// These values are written after start, so they only take effect once escape and No bring
		// the menu back and it reads them again: 7 is out of range and becomes 1, while 2 is kept
		// as off.
		PlayerPrefs.SetInt("SoundsOn", 7);
		PlayerPrefs.SetInt("MusicOn", 2);
		Host.Do("escape");
		Host.Do("tap No");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundsOn"));
		Assert.Equal(2, PlayerPrefs.GetInt("MusicOn"));
		Assert.True(Shown("SoundOn") && Shown("MusicOff"));
	}

	[Fact]
	public void PlayLogsTheScreenAndLoadsTheGame()
	{
		var output = Play();
		// Clearing the buffer proves the screen log asserted below comes from the Play tap rather
		// than from startup.
		output.GetStringBuilder().Clear();
		Host.Do("tap Play");
		Assert.Contains("Analytics: screen Main Menu", output.ToString());
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StoreButtonsOpenTheirPages()
	{
		var output = Play("tap MoreGames", "tap RateUs", "tap DAR2").ToString();
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=PRIROTOR", output);
		// The trailing newline separates this page from the next one, whose id starts with the
		// same text.
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.prirotor.dungeon.archer.run\n", output);
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.prirotor.dungeon.archer.run2", output);
	}

	[Fact]
	public void EscapeAsksToQuitNoReloadsYesQuits()
	{
		var output = Play("escape");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.True(!Shown("ui") && Shown("quitUI"));
		output.GetStringBuilder().Clear();
		Host.Do("tap No");
		Assert.Contains("interstitial shown", output.ToString());
		Assert.True(Shown("ui") && !Shown("quitUI"));
		// A fresh writer and a scripted reader check that after Yes quits, the Play tap loads
		// nothing, so the level stays 0 and no game header is printed.
		output = new StringWriter();
		Host.Run(new StringReader("escape\ntap Yes\ntap Play\n"), output);
		Assert.True(Engine.quit);
		Assert.Equal(0, Application.loadedLevel);
		Assert.DoesNotContain("ArcharRun", output.ToString());
	}

	[Fact]
	public void OnClickActsOnTheButtonsName()
	{
		var output = Play();
		// ButtonClick acts on the object's name: SoundOff writes 1 to the "Sound" key and SoundOn
		// writes 0, a different key from the menu's "SoundsOn".
		foreach (var (name, sound) in new[] { ("SoundOff", 1), ("SoundOn", 0) })
		{
			new GameObject(name).AddComponent<ButtonClick>().gameObject.SendMessage("OnClick");
			Assert.Equal(sound, PlayerPrefs.GetInt("Sound"));
		}
		new GameObject("RateUs").AddComponent<ButtonClick>().gameObject.SendMessage("OnClick");
		new GameObject("MoreGame").AddComponent<ButtonClick>().gameObject.SendMessage("OnClick");
		new GameObject("Share").AddComponent<ButtonClick>().gameObject.SendMessage("OnClick");
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.prirotor.dungeon.archer.run\n", output.ToString());
		Assert.Contains("OpenURL https://play.google.com/store/apps/developer?id=Example+Studio", output.ToString());
		new GameObject("No").AddComponent<ButtonClick>().gameObject.SendMessage("OnClick");
		Assert.False(Engine.quit);
		// One 0.1-second frame passes before checking that Share can no longer be found.
		Engine.Frame(0.1f);
		Assert.Null(GameObject.Find("Share"));
		new GameObject("Yes").AddComponent<ButtonClick>().gameObject.SendMessage("OnClick");
		Assert.True(Engine.quit);
	}
}
