using UnityEngine;

/// <summary>
/// Обеспечение катсцен
/// </summary>
public class SceneController : MonoBehaviour {
	
	/// <summary>
	/// Начальный экран
	/// </summary>
	[SerializeField]
	private CoreScreen startScreen;

	/// <summary>
	/// Подготовка при создании сцены
	/// </summary>
	private void Awake() {
		// Отложим активов до нужного момента
		CoreScreen[] screens = GetComponentsInChildren<CoreScreen>();
		foreach (CoreScreen s in screens) {
			// All screens start inactive so only the one shown in Start is visible.
			s.gameObject.SetActive(false);
		}

		// Автоматически настроим детализацию в зависимости от графического процессора
		SetAutoQualityLevel();
	}

	/// <summary>
	/// Запуск игры из начальной катсцены
	/// </summary>
	private void Start() {
		// Run in Start so each screen's Awake has already registered its handlers.
		startScreen.Show();
	}

	/// <summary>
	/// Настройка качества графики
	/// </summary>
	private void SetAutoQualityLevel() {

		// up to 128 Mb - setup low quality
		if (SystemInfo.graphicsMemorySize <= 128) {
			// small screens get the lowest texture resolution
			if (Screen.height <= 480) {
				// masterTextureLimit 2 uses quarter-size textures, 1 half-size, 0 full size.
				QualitySettings.masterTextureLimit = 2;
			} else {
				QualitySettings.masterTextureLimit = 1;
			}

		// up to 256 Mb - setup medium quality
		} else if (SystemInfo.graphicsMemorySize <= 256) {
			// Medium memory keeps full textures only on screens taller than 720 pixels.
			if (Screen.height <= 720) {
				QualitySettings.masterTextureLimit = 1;
			} else {
				QualitySettings.masterTextureLimit = 0;
			}

		// any other, setop full quality
		} else {
			QualitySettings.masterTextureLimit = 0;
		}
	}

}
