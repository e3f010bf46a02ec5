/*
 * A menu button for one difficulty that shows coins collected against that difficulty's level
 * count and, while locked, the coin threshold from DifficultyScreen.
 */
using UnityEngine;
using TMPro;

public class DifficultyButton : CoreButton {
	[SerializeField] LevelData.LevelDifficulty difficulty;
	public LevelData.LevelDifficulty Difficulty { get{ return difficulty;}}
	[SerializeField] tk2dSprite locked;
	[SerializeField] TextMeshPro collectedText;
	[SerializeField] TextMeshPro requiredText;

	/// <summary>
	/// DifficultyScreen calls this before each show. Lock state is worked out again from total
	/// coins on every call, and the lock sprite and the collider are switched together.
	/// </summary>
	public void Refresh(){
		collectedText.text = PlayerData.GetCoinsByDifficulty(difficulty) + "/" + PlayerData.GetLevelsByDifficulty(difficulty).Length;
		if(!DifficultyScreen.IsUnlockedDifficulty(difficulty)){
			locked.gameObject.SetActive(true);
			requiredText.text = DifficultyScreen.RequiredForDifficulty(difficulty).ToString();
			GetComponent<Collider>().enabled = false;
		}else{
			locked.gameObject.SetActive(false);
			GetComponent<Collider>().enabled = true;
		}
	}
}
