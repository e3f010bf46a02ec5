/*
 * Asks the player to confirm quitting: Yes quits the application and No closes the dialog. Both
 * buttons are hidden when the dialog opens and appear only after it has finished showing.
 */
using UnityEngine;

public class QuitDialog : CoreDialog
{
    [SerializeField]
    CoreButton buttonYes;
    [SerializeField]
    CoreButton buttonNo;

    protected override void OnAwake()
    {
        base.OnAwake();
        buttonNo.OnClicked += (CoreButton sender) => Close();

        buttonYes.OnClicked += (CoreButton sender) =>
        {
            Application.Quit();
        };
    }

    public override void Show()
    {
        base.Show();
        buttonYes.Hide();
        buttonNo.Hide();
    }

    protected override void OnShown()
    {
        base.OnShown();
        // The buttons come back only when the dialog has no result yet.
        if (ResultState == Result.None)
        {
            buttonYes.Show(4.0f);
            buttonNo.Show(4.0f);
        }
    }

    /// <summary>
    /// The buttons are hidden before the base close runs, so they disappear as the dialog starts
    /// closing.
    /// </summary>
    public override void Close()
    {
        buttonYes.Hide();
        buttonNo.Hide();

        base.Close();
    }
}
