/*
 * Adds a medal effect, particles and a sound to the final dialog, and holds back the base OnShown
 * until these have been started.
 */
using UnityEngine;
using System.Collections;

public class PerfectDialog : FinalDialog
{

    [SerializeField]
    CoreEffect medalEffect;
    [SerializeField]
    ParticleSystem medalParticleSystem;
    [SerializeField]
    AudioClip perfectSound;

    public override void Show()
    {
        base.Show();

        // The medal object is switched off when the dialog opens, so it is hidden until AnimShow
        // plays it.
        medalEffect.gameObject.SetActive(false);
    }

    protected override void OnShown()
    {
        StartCoroutine(AnimShow());
    }

    IEnumerator AnimShow()
    {
        yield return new WaitForSeconds(0.2f);

        medalEffect.Play();
        medalParticleSystem.Play();

        yield return new WaitForSeconds(0.2f);

        CoreAudio.PlaySound(perfectSound);

        // Whatever the base class does on being shown happens about 0.4 s after this override was
        // entered.
        base.OnShown();
    }
}
