/*
 * Drives the game through its host and checks what a player would see: the splash and the chosen
 * language, the texture limit, fades between screens, escape with dialogs and quitting, saved
 * settings, music fades and dialogs stacked under one dimm. Waits are given in seconds, so each
 * assert sits just before or just after a change. Engine statics outlive a test, so tests set the
 * ones they rely on and put back the culture, graphics memory, screen height and sound flag.
 */
using System.Globalization;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

public class MenuTests : HostTest
{
	[Theory]
	[InlineData(null, "", "en")]
	[InlineData("de", "fr-FR", "de")]
	[InlineData(null, "fr-FR", "fr")]
	public void J1_start_shows_the_splash_alone_then_the_menu_in_the_chosen_language(string saved, string machine, string expected)
	{
		// A null row writes no user_lang, so the language comes from the machine culture: the
		// invariant culture expects en, fr-FR expects fr, and a saved de wins over fr-FR.
		if (saved != null)
		{
			PlayerPrefs.SetString("user_lang", saved);
		}
		CultureInfo before = CultureInfo.CurrentUICulture;
		CultureInfo.CurrentUICulture = new CultureInfo(machine);
		try
		{
			Start();
		}
		finally
		{
			CultureInfo.CurrentUICulture = before;
		}
		Assert.Same(host.Splash, CoreScreen.ActiveScreen);
		Assert.Single(host.Root.GetComponentsInChildren<CoreScreen>());
		Assert.Equal(expected, LanguageManager.Instance.LoadedLanguage);
		// The splash is still active at 1.95 s and the menu is active at 2.05 s, which pins the
		// switch to within a tenth of a second.
		host.Wait(1.95f);
		Assert.Same(host.Splash, CoreScreen.ActiveScreen);
		host.Wait(0.1f);
		Assert.Same(host.MainMenu, CoreScreen.ActiveScreen);
		Assert.Equal(LanguageManager.Instance.GetTextValue("button.play"), Text("button.play"));
	}

	/// <summary>
	/// The rows sit on both sides of each boundary: 128 with height 480 expects 2 but 481 expects
	/// 1, 256 with 720 expects 1 but 721 expects 0, and 257 expects 0 even at 480.
	/// </summary>
	[Theory]
	[InlineData(128, 480, 2)]
	[InlineData(128, 481, 1)]
	[InlineData(256, 720, 1)]
	[InlineData(256, 721, 0)]
	[InlineData(257, 480, 0)]
	public void Texture_limit_follows_graphics_memory_and_screen_height(int memory, int height, int expected)
	{
		SystemInfo.graphicsMemorySize = memory;
		UnityEngine.Screen.height = height;
		try
		{
			Start();
		}
		finally
		{
			SystemInfo.graphicsMemorySize = 1024;
			UnityEngine.Screen.height = 1920;
		}
		Assert.Equal(expected, QualitySettings.masterTextureLimit);
	}

	[Fact]
	public void J2_menu_buttons_open_their_screens_with_a_fade_and_back_or_escape_returns()
	{
		ToMenu();
		var screens = new (string button, CoreScreen screen, string back)[]
		{
			("Play", host.Difficulty, "tap Back"), ("About", host.About, "key escape"),
			("Instructions", host.Instructions, "tap Back"), ("Settings", host.Settings, "key escape")
		};
		foreach (var (button, screen, back) in screens)
		{
			Assert.Null(host.Tap(button));
			Assert.Same(screen, CoreScreen.ActiveScreen);
			tk2dSprite dimm = screen.transform.GetComponentsInChildren<tk2dSprite>().First(s => s.name == "Dimm");
			Assert.InRange(dimm.color.a, 0.5f, 0.99f);
			// A back given at once, while the fade runs, leaves the screen active; after 0.5 s
			// more the same back returns to the menu.
			Play(back);
			Assert.Same(screen, CoreScreen.ActiveScreen);
			Play("wait 0.5", back);
			Assert.Same(host.MainMenu, CoreScreen.ActiveScreen);
			Assert.False(Find("About").activeSelf);
			Play("wait 0.6");
			Assert.Equal(Vector3.one, Find("About").transform.localScale);
		}
	}

	[Fact]
	public void J3_escape_closes_a_dialog_first_and_on_the_menu_asks_to_quit()
	{
		ToMenu();
		Play("key escape", "wait 0.5");
		Assert.Same(host.Quit, CoreDialog.ActiveDialog);
		Assert.True(Find("Yes").activeSelf && Find("No").activeSelf);
		// With the quit dialog up, the menu's buttons cannot be tapped, and the host reports that
		// instead of tapping.
		Assert.Equal("nothing of that name can be tapped: Play\n", Play("tap Play", "wait 1"));
		Assert.True(host.MainMenu == CoreScreen.ActiveScreen && host.Quit == CoreDialog.ActiveDialog);
		Play("key escape", "wait 0.5");
		Assert.Null(CoreDialog.ActiveDialog);
		Assert.False(host.Quit.gameObject.activeSelf);
		Play("key escape", "wait 0.5", "tap No", "wait 0.5");
		Assert.Null(CoreDialog.ActiveDialog);
		Assert.False(Application.QuitRequested);
		Play("key escape", "wait 0.5", "tap Yes");
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void J4_about_shows_the_localized_version_and_the_manifest_version()
	{
		Play("tap About");
		Assert.Equal("Version: 1.0", Text("Version"));
	}

	[Fact]
	public void J5_J12_language_arrows_wrap_both_ways_relabel_at_once_and_last_to_the_next_start()
	{
		Play("tap Settings", "wait 0.5");
		// Six right taps from en go through every language and wrap back to en; one left from en
		// then wraps to es.
		string[] seen = Enumerable.Range(0, 6).Select(i => { Play("tap LanguageRight"); return LanguageManager.Instance.LoadedLanguage; }).ToArray();
		Assert.Equal(new[] { "fr", "de", "it", "pt", "es", "en" }, seen);
		Play("tap LanguageLeft");
		Assert.Equal("es", LanguageManager.Instance.LoadedLanguage);
		Assert.Contains("toggle Language: es", host.Show());
		foreach (LocalizedTextMeshPro label in host.Root.GetComponentsInChildren<LocalizedTextMeshPro>())
		{
			Assert.Equal(LanguageManager.Instance.GetTextValue(label.localizedKey), label.GetComponent<TMPro.TextMeshPro>().text);
		}
		Assert.Equal("Música", Text("settings.music"));
		Assert.Equal("es", PlayerPrefs.GetString("user_lang"));

		// The Spanish label after the new start shows that the saved es, not the language loaded
		// in memory, decides the language at start.
		LanguageManager.Instance.ChangeLanguage("en");
		ToMenu();
		Assert.Equal("Jugar", Text("button.play"));
	}

	[Fact]
	public void J6_music_and_sounds_toggles_flip_are_saved_and_take_effect()
	{
		CoreAudio.isMusic = true;
		CoreAudio.isSounds = true;
		Play("tap Settings", "wait 0.5", "tap Music");
		Assert.Contains("toggle Music: off", host.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("isMusic", 1));
		Assert.False(Music.isPlaying);
		Play("tap Music", "wait 2.5");
		Assert.Equal(1, PlayerPrefs.GetInt("isMusic", 0));
		Assert.True(Music.isPlaying);
		Assert.Equal("menu", Music.clip.name);

		Play("tap Sounds");
		Assert.Contains("toggle Sounds: off", host.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("isSounds", 1));
		Play("key escape", "wait 0.5", "key escape", "wait 0.5");
		Assert.Same(host.Quit, CoreDialog.ActiveDialog);
		Assert.Empty(AudioSource.PlayedClips);
		CoreAudio.isSounds = true;
	}

	[Fact]
	public void J11_screen_music_fades_out_then_in_and_the_same_clip_goes_on()
	{
		CoreAudio.isMusic = true;
		Play("wait 2", "tap About", "wait 0.5");
		Assert.Equal(("menu", 1f), (Music.clip.name, Music.volume));
		// The waits trace about two seconds of fade out and two of fade in: half volume 1 s after
		// Easy5, the game clip by 2.1 s, about half again at 3.1 s and full volume at 4.2 s.
		Play("tap Back", "wait 0.5", "tap Play", "wait 0.5", "tap Easy5", "wait 1");
		Assert.Equal("menu", Music.clip.name);
		Assert.InRange(Music.volume, 0.45f, 0.55f);
		Play("wait 1.1");
		Assert.Equal("game", Music.clip.name);
		Play("wait 1");
		Assert.InRange(Music.volume, 0.4f, 0.6f);
		Play("wait 1.1");
		Assert.Equal(1f, Music.volume);
	}

	[Fact]
	public void J10_dialog_over_a_dialog_replaces_it_under_one_dimm_and_closing_brings_it_back()
	{
		ToMenu();
		// Inactive objects are included because the dimm stays hidden while no dialog is open;
		// Single also proves that the menu has exactly one.
		CoreDimm dimm = host.MainMenu.GetComponentsInChildren<CoreDimm>(true).Single();
		// A second dialog is built on the fly with the host's builders and shares the menu's dimm,
		// so stacking can be tried over the quit dialog.
		CompletedDialog completed = GameHost.Dialog<CompletedDialog>("CompletedDialog", host.MainMenu.gameObject, dimm, "dialog.final");
		GameHost.Set(completed, "movesText", GameHost.Text("Moves", completed.gameObject),
			"buttonContinue", GameHost.Button<CoreButton>("Continue", completed.gameObject, "button.continue"));

		Play("key escape", "wait 0.1");
		Assert.InRange(dimm.GetComponent<tk2dSprite>().color.a, 0.1f, 0.8f);
		Play("wait 0.4");
		Assert.Equal(0.85f, dimm.GetComponent<tk2dSprite>().color.a, 3);

		// Showing this dialog over the open quit dialog hides the quit dialog; Continue appears
		// between 0.4 s and 0.6 s later, while the dimm stays at 0.85.
		completed.Show(7);
		Play("wait 0.4");
		Assert.Same(completed, CoreDialog.ActiveDialog);
		Assert.False(host.Quit.gameObject.activeSelf);
		Assert.Equal("Moves: 7", Text("Moves"));
		Assert.False(Find("Continue").activeSelf);
		Play("wait 0.2");
		Assert.True(Find("Continue").activeSelf);
		Assert.Equal(0.85f, dimm.GetComponent<tk2dSprite>().color.a, 3);
		CoreDialog third = GameHost.Dialog<CoreDialog>("Third", host.MainMenu.gameObject, dimm, "dialog.final");
		third.Show();
		Play("wait 0.8");
		Assert.Same(third, CoreDialog.ActiveDialog);
		// Closing the top dialog brings back the one it replaced, and closing that one brings back
		// the quit dialog with the dimm still up.
		third.Close();
		Play("wait 0.8");
		Assert.Same(completed, CoreDialog.ActiveDialog);

		Play("tap Continue", "wait 0.8");
		Assert.Same(host.Quit, CoreDialog.ActiveDialog);
		Assert.True(dimm.gameObject.activeSelf);
		Play("tap No", "wait 0.6");
		Assert.Null(CoreDialog.ActiveDialog);
		Assert.False(dimm.gameObject.activeSelf);
	}
}
