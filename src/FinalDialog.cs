/*
 * A result dialog that shows the move count from a localized format string, optionally adds a
 * second line with a required count, and closes when the continue button is clicked.
 */
using UnityEngine;
using TMPro;
using SmartLocalization;

public class FinalDialog : CoreDialog {
	[SerializeField] TextMeshPro movesText;
	[SerializeField] CoreButton buttonContinue;


	protected override void OnAwake ()
	{
		base.OnAwake ();
		buttonContinue.OnClicked += delegate(CoreButton sender) {
			Close();
		};
	}

	public override void Show ()
	{
		base.Show ();
		// The continue button stays hidden until OnShown, which brings it in once the dialog has
		// finished showing.
		buttonContinue.Hide ();

	}

	/// <summary>
	/// Show() runs first, so the text is written after the base show. The two-argument overload
	/// then appends its line to this text.
	/// </summary>
	public void Show(int moves){
		Show ();
		movesText.text = string.Format(LanguageManager.Instance.GetTextValue("dialog.moves"), moves);
	}

	public void Show(int moves, int req){
		Show (moves);
		movesText.text += "\n" + string.Format(LanguageManager.Instance.GetTextValue("dialog.req"), req);
	}

	protected override void OnShown ()
	{
		base.OnShown ();
		buttonContinue.Show (4f);
	}
}
