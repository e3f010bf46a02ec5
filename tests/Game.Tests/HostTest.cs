// Each test starts the game through the host example, with its own saved preferences.
using System;
using System.IO;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest : IDisposable
{
	protected readonly string prefs = Directory.CreateTempSubdirectory().FullName;
	protected GameHost host;

	protected HostTest()
	{
		PlayerPrefs.Folder = prefs;
	}

	/// <summary>A new start of the program: the last scene's objects go, the saved preferences stay.</summary>
	protected GameHost Start()
	{
		EngineLoop.UnloadScene();
		typeof(CoreScreen).GetProperty("ActiveScreen").SetValue(null, null);
		typeof(CoreDialog).GetProperty("ActiveDialog").SetValue(null, null);
		AudioSource.PlayedClips.Clear();
		return host = new GameHost();
	}

	protected GameHost ToMenu()
	{
		Start().Wait(2.5f);
		return host;
	}

	protected GameHost ToLevel()
	{
		Play("tap Play", "wait 1", "tap Easy5", "wait 1");
		return host;
	}

	/// <summary>Runs the host's commands, from the main menu if the game is not started yet.</summary>
	protected string Play(params string[] commands)
	{
		if (host == null)
		{
			ToMenu();
		}
		return string.Concat(commands.Select(c => host.Run(c)));
	}

	protected static GameObject Find(string name)
	{
		return EngineLoop.Objects.Last(o => o.name == name);
	}

	protected static string Text(string name, Component under = null)
	{
		return (under == null ? Find(name).GetComponent<TMPro.TextMeshPro>() : under.GetComponentsInChildren<TMPro.TextMeshPro>().First(t => t.name == name)).text;
	}

	protected static AudioSource Music
	{
		get { return Find("CoreAudioObject").GetComponent<AudioSource>(); }
	}

	protected string[] Board()
	{
		string shown = host.Show();
		return shown.Substring(shown.IndexOf("board:")).Split('\n').Skip(1).Take(5).ToArray();
	}

	public void Dispose()
	{
		Input.SetMouseButton(0, false);
		Directory.Delete(prefs, true);
	}
}
