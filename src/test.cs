/*
 * Squashes the object's Y scale from 1 down to 0 and back up again. Each half takes about 0.25 s,
 * since t grows by 4 per second. At the end the scale is reset to exactly one.
 */
using UnityEngine;
using System.Collections;

public class test : MonoBehaviour
{

    public void zmurk()
    {

        // Logs an error-level message on each call before the animation starts.
        Debug.LogError("tu");

        StartCoroutine(AnimZmurk());


    }

    IEnumerator AnimZmurk()
    {

        for (float t = 0f; t < 1f; t += 4f * Time.deltaTime)
        {

            transform.localScale = new Vector3(1f, Mathf.Lerp(1f, 0f, t), 1f);

            yield return null;
        }

        for (float t = 0f; t < 1f; t += 4f * Time.deltaTime)
        {

            transform.localScale = new Vector3(1f, Mathf.Lerp(0f, 1f, t), 1f);

            yield return null;
        }


        // The loops can stop with t just short of 1, so this snaps the scale back to the exact
        // value.
        transform.localScale = Vector3.one;
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
