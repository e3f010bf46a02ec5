/*
 * Tests the eye, lid, pupil, mouth and squash parts by driving the host's frames and reading
 * transforms and sprites, then checks Common's manifest values, Android decor flags and helper
 * maths. Parts are built as bare nodes, and fields such as the lid's mask and the mouth's sprites
 * are wired by name with GameHost.Set before any frame runs.
 */
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;
using Xunit;

public class PartsTests : HostTest
{
	/// <summary>
	/// Creates a named node, optionally under parent, and adds T to it, so parts can nest the way
	/// the eye hierarchy needs.
	/// </summary>
	static T Part<T>(string name, GameObject parent = null) where T : Component
	{
		return GameHost.Node(name, parent).AddComponent<T>();
	}

	[Fact]
	public void J14_eyes_blink_by_themselves_lids_pupils_mouths_and_squash_move()
	{
		Start();
		oko eye = Part<oko>("Eye");
		viecko lid = eye.Viecko = Part<viecko>("Lid", eye.gameObject);
		tk2dUIMask mask = Part<tk2dUIMask>("Mask", lid.gameObject);
		// The lid moves this mask, so every lid check below reads the mask's local y.
		GameHost.Set(lid, "mask", mask);
		zrenicka pupil = eye.Zrenicka = Part<zrenicka>("Pupil", eye.gameObject);
		Sprite[] sprites = { new Sprite(), new Sprite(), new Sprite() };
		usta mouth = Part<SpriteRenderer>("Mouth").gameObject.AddComponent<usta>();
		GameHost.Set(mouth, "types", sprites);
		test squash = Part<test>("Squash");

		float firstBlink = -1f;
		// 15.2 * 60 = 912 frames at 60 per second, and the first frame with mask y below zero is
		// turned into seconds (frame 420 gives 7 s). The first blink must fall between 5 and 15 s,
		// and the lid must be back at 0 when the loop ends.
		for (int frame = 0; frame < 15.2f * 60; frame++)
		{
			EngineLoop.RunFrame();
			if (firstBlink < 0f && mask.transform.localPosition.y < 0f)
			{
				firstBlink = frame / 60f;
			}
		}
		Assert.InRange(firstBlink, 5f, 15f);
		Assert.Equal(0f, mask.transform.localPosition.y);

		// SetType(0.5f) rests the lid at -32. A blink dips to -64 and then returns to -32, not 0,
		// so it restores the set position.
		lid.SetType(0.5f);
		host.Wait(0.2f);
		Assert.Equal(-32f, mask.transform.localPosition.y);
		lid.Zmurk();
		host.Wait(0.14f);
		Assert.Equal(-64f, mask.transform.localPosition.y);
		host.Wait(0.2f);
		Assert.Equal(-32f, mask.transform.localPosition.y);

		// The pupil's start offset (5,5) is pulled to (0,3) when open and (0,1) when closed, with
		// z kept at -1. LookAt at a far point to the right sets x to 11 and y to 2 immediately.
		pupil.transform.localPosition = new Vector3(5f, 5f, -1f);
		pupil.setType(zrenicka.Type.open);
		host.Wait(0.2f);
		Assert.Equal(new Vector3(0f, 3f, -1f), pupil.transform.localPosition);
		pupil.setType(zrenicka.Type.close);
		host.Wait(0.2f);
		Assert.Equal(new Vector3(0f, 1f, -1f), pupil.transform.localPosition);
		eye.LookAt(new Vector3(100f, 2f, 0f));
		Assert.Equal(new Vector3(11f, 2f, -1f), pupil.transform.localPosition);

		// Type 2 shows sprites[2] and falls back to sprites[1] after about a second. Passing true
		// as the second argument keeps it.
		mouth.SetType(2);
		Assert.Same(sprites[2], mouth.GetComponent<SpriteRenderer>().sprite);
		host.Wait(1.05f);
		Assert.Same(sprites[1], mouth.GetComponent<SpriteRenderer>().sprite);
		mouth.SetType(2, true);
		host.Wait(1.05f);
		Assert.Same(sprites[2], mouth.GetComponent<SpriteRenderer>().sprite);

		// The squash y scale drops to 0.3 or less within 0.2 s and is back to one after 0.6 s in
		// total.
		squash.zmurk();
		host.Wait(0.2f);
		Assert.InRange(squash.transform.localScale.y, 0f, 0.3f);
		host.Wait(0.4f);
		Assert.Equal(Vector3.one, squash.transform.localScale);
	}

	[Fact]
	public void J15_common_reads_the_manifest_reaches_the_decor_view_and_computes()
	{
		Start();
		Assert.Equal("com.example.linkpuzzle", Common.BundleIdentifier);
		Assert.Equal("1.0", Common.BundleVersion);
		Assert.False(Common.isRoot);
		Assert.Equal(NetworkInterface.GetIsNetworkAvailable(), Common.IsInternetConnection);

		Common.TurnImmersiveModeOn();
		AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
		// The expected value is the three flags OR-ed together, 4096 | 2 | 4 = 4102, read back
		// from the decor view.
		Assert.Equal(4096 | 2 | 4, activity.Call<AndroidJavaObject>("getWindow").Call<AndroidJavaObject>("getDecorView").Get<int>("systemUiVisibility"));

		// All 2000 draws with arguments 10 and 4 must lie in [8, 12], and their average must be
		// within 0.2 of 10.
		float[] draws = Enumerable.Range(0, 2000).Select(i => Common.GetRandomGausian(10, 4)).ToArray();
		Assert.All(draws, d => Assert.InRange(d, 8f, 12f));
		Assert.InRange(draws.Average(), 9.8f, 10.2f);
		Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Common.CalculateMd5Hash("abc"));
		// The expected angles agree with atan2(y, x) in degrees: (0,2) gives 90 and (1,-1) gives
		// -45. Below, 75 s formats as minutes and seconds, "1:15".
		Assert.Equal(90f, Common.Angle(new Vector3(0f, 2f, 0f)), 3);
		Assert.Equal(-45f, Common.Angle(new Vector3(1f, -1f, 0f)), 3);
		Assert.Equal("1:15", Common.SecondsToTime(75f));
	}
}
