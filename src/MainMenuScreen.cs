/*
 * Runs the main menu: each of four buttons opens its own screen, Back either closes the open
 * dialog or asks to quit, and each time the menu is shown three of the buttons are hidden and
 * revealed one after another. Click handlers are attached once in OnAwake. The hide-and-reveal
 * sequence repeats on every OnShow.
 */
using UnityEngine;
using System.Collections;

public class MainMenuScreen : CoreScreen
{
    [SerializeField]
    CoreButton buttonPlay;
    [SerializeField]
    CoreButton buttonAbout;
    [SerializeField]
    CoreButton buttonInstructions;
    [SerializeField]
    CoreButton buttonSettings;
    
    [SerializeField]
    CoreScreen screenDifficulty;
    [SerializeField]
    CoreScreen screenAbout;
    [SerializeField]
    CoreScreen screenInstructions;
    [SerializeField]
    CoreScreen screenSettings;

    [SerializeField]
    CoreDialog dialogQuit;

    /// <summary>
    /// Nothing happens while the screen is not interactable. An open dialog is closed first, so one
    /// press never stacks the quit dialog on top of another dialog. The quit dialog opens only when
    /// no dialog is active.
    /// </summary>
    public override void OnBackPressed()
    {
        if (Interactable)
        {
            if (CoreDialog.ActiveDialog != null)
            {
                CoreDialog.ActiveDialog.Close();
            }
            else
            {
                dialogQuit.Show();
            }
        }
    }

    protected override void OnAwake()
    {
        base.OnAwake();

        buttonPlay.OnClicked += (CoreButton sender) => screenDifficulty.Show();
        buttonAbout.OnClicked += (CoreButton sender) => screenAbout.Show();
        buttonInstructions.OnClicked += (CoreButton sender) => screenInstructions.Show();
        // Only the settings screen is given this screen as an argument to Show; the other three
        // screens are shown without one.
        buttonSettings.OnClicked += (CoreButton sender) => screenSettings.Show(this);
    }

    /// <summary>
    /// buttonPlay is left untouched here, so it stays visible while the other three are hidden and
    /// then brought back.
    /// </summary>
    protected override void OnShow()
    {
        base.OnShow();
            
        buttonAbout.Hide();
        buttonInstructions.Hide();
        buttonSettings.Hide();
            
        StartCoroutine(AnimButtons());
    }

    /// <summary>
    /// The buttons appear about 0.15 s, 0.21 s and 0.27 s after the coroutine starts, in the order
    /// instructions, about, settings.
    /// </summary>
    IEnumerator AnimButtons()
    {
        yield return new WaitForSeconds(0.15f);
        buttonInstructions.Show(4.0f);
        yield return new WaitForSeconds(0.06f);
        buttonAbout.Show(4.0f);
        yield return new WaitForSeconds(0.06f);
        buttonSettings.Show(4.0f);
    }
}
