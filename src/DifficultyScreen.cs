/*
 * Runs the difficulty menu. On wake, each child DifficultyButton is wired to open the level screen
 * for its own difficulty. On each show, the screen writes the total coin count, refreshes and
 * hides every button, then reveals the buttons one by one from a coroutine. Unlocking depends only
 * on total coins compared with a fixed threshold for each difficulty.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using SmartLocalization;

public class DifficultyScreen : CoreScreen {
	[SerializeField] TextMeshPro collectedText;
	[SerializeField] CoreScreen levelScreen;

	DifficultyButton[] difficultyButtons;

	public static bool IsUnlockedDifficulty(LevelData.LevelDifficulty difficulty){
		if(PlayerData.GetTotalCoins() < RequiredForDifficulty(difficulty))
			return false;
		return true;
	}

	/// <summary>
	/// Hard11, Hard12 and Hard13 need 50, 100 and 150 total coins; any other difficulty returns 0,
	/// so it is unlocked from the start.
	/// </summary>
	public static int RequiredForDifficulty(LevelData.LevelDifficulty difficulty){
		switch (difficulty) {
		case LevelData.LevelDifficulty.Hard11:
			return 50;
		case LevelData.LevelDifficulty.Hard12:
			return 100;
		case LevelData.LevelDifficulty.Hard13:
			return 150;
		}
		return 0;
	}
	
	protected override void OnAwake ()
	{
		base.OnAwake ();
		
		difficultyButtons = GetComponentsInChildren<DifficultyButton>();
		System.Array.Sort(difficultyButtons, (item1, item2) =>{ return UnityEngine.Random.Range(-1,2); });
		foreach (var button in difficultyButtons) {
			// The sender is cast back to DifficultyButton to read its difficulty, and levelScreen
			// is cast to LevelScreen to call its Show overload.
			button.OnClicked += delegate(CoreButton sender) {
				(levelScreen as LevelScreen).Show((sender as DifficultyButton).Difficulty);
			};
		}
	}

	protected override void OnShow ()
	{
		base.OnShow ();
		collectedText.text = PlayerData.GetTotalCoins() + "/" + PlayerData.TotalLevels;
		foreach (var button in difficultyButtons) {
			button.Refresh();
			// Buttons are hidden here so that AnimButtonsShow can reveal them in a staggered
			// sequence.
			button.Hide();
		}

		StartCoroutine (AnimButtonsShow ());
	}

	IEnumerator AnimButtonsShow(){
		// The first button appears after 0.15 s and then one more every 0.045 s, so a fourth
		// button starts at 0.15 + 3 * 0.045 = 0.285 s.
		yield return new WaitForSeconds (0.15f);
		foreach (var button in difficultyButtons) {
			button.Show(4f);
			yield return new WaitForSeconds (0.045f);
		}
	}
}
