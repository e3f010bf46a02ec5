using UnityEngine;
using System.Collections;
using SmartLocalization;

/// <summary>
/// Заставка, которая сменяется следующим экраном по истечении времени
/// </summary>
public class SplashScreen : CoreScreen {

	/// <summary>
	/// Новый экран (не диалог)
	/// </summary>
	[SerializeField]
	private CoreScreen nextScreen;

	/// <summary>
	/// Время ожидания
	/// </summary>
	[SerializeField]
	private float waitTime = 2f;

	/// <summary>
	/// Старт
	/// </summary>
	protected override void OnStart() {
		// Language is set in Start, before later screens read localized texts.
		SetLanguage();
	}

	/// <summary>
	/// Попытка задать один из языков, поддерживаемых устройством,
	/// в качестве языка по умолчанию. Если устройство работает на языке,
	/// который не поддерживается игрой, то выбирается первый язык из его списка
	/// </summary>
	private void SetLanguage() {

		// При загрузке разрушаться объекты класса не будут
		LanguageManager.SetDontDestroyOnLoad();

		// Выбор ранее выбранного языка игры
		string gameLanguage = PlayerPrefs.GetString(SettingsScreen.KEY_USER_LANGUAGE, string.Empty);

		// Если игровой язык не найден, то поставим язык устройства
		if (!gameLanguage.Equals(string.Empty)) {
			// A language saved under "user_lang" takes precedence over the device language.
			LanguageManager.Instance.ChangeLanguage(gameLanguage);
		} else {
			// The device language is used when none was saved; the saved choice is not written
			// here.
			LanguageManager.Instance.ChangeLanguage(LanguageManager.Instance.GetSupportedSystemLanguageCode());
		}
	}

	/// <summary>
	/// При появлении
	/// </summary>
	protected override void OnShow() {

		// Если задано время ожидания, ждем
		if (waitTime > 0) {
			// A positive waitTime delays the switch; zero or less moves on right away.
			StartCoroutine(WaitForScreen());
		} else {
			// Иначе сразу дальше
			NextScreen();
		}
	}
	
	/// <summary>
	/// Ждет заданное время
	/// </summary>
	private IEnumerator WaitForScreen() {
		
		// WaitForSeconds follows scaled time, so a zero time scale delays the switch indefinitely.
		yield return new WaitForSeconds(waitTime);
		
		// Переходим дальше
		NextScreen();
	}
	
	/// <summary>
	/// Next screen
	/// </summary>
	private void NextScreen() {
		this.nextScreen.Show();
	}
}
