using UnityEngine;

/// <summary>
/// Экран уровня
/// </summary>
public class LevelScreen : CoreScreen {

	/// <summary>
	/// Игровое поле
	/// </summary>
	[SerializeField]
	private GameArea gameArea;

	/// <summary>
	/// Диалог прохождения за минимальное число ходов
	/// </summary>
	[SerializeField]
	private PerfectDialog perfectDialog;

	/// <summary>
	/// Диалог прохождения
	/// </summary>
	[SerializeField]
	private FinalDialog finalDialog;

	// Текущий набор уровней
	private LevelData.LevelDifficulty difficulty;

	protected override void OnAwake() {
		base.OnAwake();
		gameArea.OnCompleted += OnLevelCompleted;
		perfectDialog.OnStatusChanged += OnDialogStatusChanged;
		finalDialog.OnStatusChanged += OnDialogStatusChanged;
	}

	/// <summary>
	/// Показ первого непройденного уровня набора (или первого, если пройдены все)
	/// </summary>
	public void Show(LevelData.LevelDifficulty difficulty) {
		this.difficulty = difficulty;
		LevelData[] levels = PlayerData.GetLevelsByDifficulty(difficulty);
		LevelData level = System.Array.Find(levels, l => !l.isMastered) ?? levels[0];
		Show();
		gameArea.Init(level);
	}

	/// <summary>
	/// Уровень пройден
	/// </summary>
	private void OnLevelCompleted(GameArea sender) {
		LevelData level = sender.levelResource;
		if (sender.Moves <= level.TotalConnections) {
			level.isMastered = true;
			perfectDialog.Show(sender.Moves);
		} else {
			finalDialog.Show(sender.Moves, level.TotalConnections);
		}
	}

	/// <summary>
	/// После закрытия диалога - следующий уровень набора, после последнего - экран наборов
	/// </summary>
	private void OnDialogStatusChanged(CoreDialog sender) {
		if (sender.CurrentState == CoreDialog.State.Off && sender.ResultState != CoreDialog.Result.None) {
			LevelData[] levels = PlayerData.GetLevelsByDifficulty(difficulty);
			int next = System.Array.IndexOf(levels, gameArea.levelResource) + 1;
			if (next < levels.Length) {
				gameArea.Init(levels[next]);
			} else {
				backScreen.Show();
			}
		}
	}
}
