using UnityEngine;
using SmartLocalization;

/// <summary>
/// Экран с информацией об игре
/// </summary>
public class AboutScreen : CoreScreen {

	/// <summary>
	/// Текст с версией игры
	/// </summary>
	[SerializeField]
	private TMPro.TextMeshPro versionText;

	/// <summary>
	/// Runs after base.OnShow so the version string is rebuilt each time the screen is shown, in
	/// the current language.
	/// </summary>
	protected override void OnShow() {
		base.OnShow();
		versionText.text = LanguageManager.Instance.GetTextValue("version") + ": " + Common.BundleVersion;
	}
}
