using UnityEngine;
using TMPro;
using SmartLocalization;

/// <summary>
/// Диалог завершения уровня
/// </summary>
public class CompletedDialog : CoreDialog {

	/// <summary>
	/// Текст с количеством ходов
	/// </summary>
	[SerializeField]
	private TextMeshPro movesText;

	/// <summary>
	/// Кнопка "Продолжить"
	/// </summary>
	[SerializeField]
	private CoreButton buttonContinue;

	/// <summary>
	/// Действия при инициализации
	/// </summary>
	protected override void OnAwake() {
		base.OnAwake();

		// При нажатии на кнопку закрываем диалог
		buttonContinue.OnClicked += delegate(CoreButton sender) {
			// Close sets the result to Close, which starts the hide animation of this dialog.
			Close();
		};
	}

	/// <summary>
	/// Показ диалога с указанием кол-ва ходов
	/// </summary>
	/// <param name="moves"></param>
	public void Show(int moves) {
		// По замыслу кнопка Continue не должна появляться сразу, иначе есть вероятность случайно нажать "Al levels"
		buttonContinue.Hide();
		// The localized "dialog.moves" text must contain a {0} placeholder for the move count.
		movesText.text = string.Format(LanguageManager.Instance.GetTextValue("dialog.moves"), moves); 
		// Hiding the button before Show means it stays hidden through the whole slide-in.
		this.Show();
	}

	/// <summary>
	/// Действия после показа диалога
	/// </summary>
	protected override void OnShown() {
		base.OnShown();
		// The continue button reappears only after the slide-in has finished, using a parameter of
		// 4.
		buttonContinue.Show(4f);
	}
}
