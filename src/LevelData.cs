using UnityEngine;
using System.Linq;

/// <summary>
/// Данные уровня
/// </summary>
public class LevelData : ScriptableObject {

	/// <summary>
	/// Наборы уровней
	/// </summary>
	public enum LevelDifficulty {
		Easy5,
		Hard11,
		Hard12,
		Hard13
	};

	[SerializeField]
	private int number;

	[SerializeField]
	private LevelDifficulty difficulty;

	/// <summary>
	/// Сторона квадратного поля
	/// </summary>
	[SerializeField]
	private int size;

	/// <summary>
	/// Клетки по строкам: 0 - пустая, k - человечек цвета k-1
	/// </summary>
	[SerializeField]
	private int[] cellsData;

	public int Number { get { return number; } }

	public LevelDifficulty Difficulty { get { return difficulty; } }

	public int Size { get { return size; } }

	public int[] CellsData { get { return cellsData; } }

	/// <summary>
	/// Количество пар человечков
	/// </summary>
	public int TotalConnections {
		get { return cellsData.Where(c => c > 0).Distinct().Count(); }
	}

	/// <summary>
	/// Уровень пройден за минимальное число ходов (монета); хранится между запусками
	/// </summary>
	public bool isMastered {
		get { return PlayerPrefs.GetInt("level" + number, 0) == 1; }
		set { PlayerPrefs.SetInt("level" + number, value ? 1 : 0); }
	}
}
