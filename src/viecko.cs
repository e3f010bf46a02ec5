/*
 * Slides a mask vertically. SetType moves it to the height given by a type value, and Zmurk moves
 * it to type 0 and then back. canZmurk keeps Zmurk waiting until a SetType slide has finished.
 */
using UnityEngine;
using System.Collections;

public class viecko : MonoBehaviour {

    [SerializeField]
    tk2dUIMask mask;

    float type;

    public void SetType(float type)
    {
        this.type = type;
        canZmurk = false;
        StartCoroutine(MaskAnim(type));
    }

    IEnumerator MaskAnim(float type)
    {
        Vector3 startPos = mask.transform.localPosition;

        // Type 1 gives y 0, type 0 gives y −64, and type 0.5 gives y −32.
        Vector3 finalPos = new Vector3(startPos.x, (type - 1f) * 64f, startPos.z);

        // The slide lasts about 1/8 s. The loop may end before t reaches 1, so the line after it
        // snaps the mask to the final position.
        for (float t = 0f; t <= 1f; t += Time.deltaTime * 8f)
        {

            mask.transform.localPosition = Vector3.Lerp(startPos, finalPos, t);
            yield return null;

        }

        mask.transform.localPosition = finalPos;

        canZmurk = true;
    }

    bool canZmurk = true;

    public void Zmurk()
    {
        StartCoroutine(ZmurkAnim());
    }

    IEnumerator ZmurkAnim()
    {

        // This waits out a SetType slide that is still running.
        while (!canZmurk)
        {
            yield return null;
        }
        

        yield return StartCoroutine(MaskAnim(0f));

        yield return StartCoroutine(MaskAnim(type));


    }

	void Start () {
        // Type 1 matches the starting height of y 0, since (1 − 1) * 64 = 0.
        type = 1f;

        mask.transform.localPosition = new Vector3(mask.transform.localPosition.x, 0f, mask.transform.localPosition.z);
	}

    void Update()
    {

    }

}
