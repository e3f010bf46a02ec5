/*
 * Moves its own transform between fixed local positions. setType slides it to y 3 (open) or y 1
 * (close) over about 1/8 s. LookAt cancels any slide, puts it back at the local centre y 2, and
 * then shifts it in world space toward a point.
 */
using UnityEngine;
using System.Collections;

public class zrenicka : MonoBehaviour {

    public enum Type {
        open, close
    }

    public void setType(Type type)
    {

        // Cancelling the running slide keeps two TypeAnim coroutines from driving the position at
        // the same time.
        StopAllCoroutines();

        StartCoroutine(TypeAnim(type));
    }

    IEnumerator TypeAnim(Type type)
    {

        Vector3 startPos = transform.localPosition;

        Vector3 finalPos = startPos;

        switch (type)
        {
            case Type.open:
                finalPos = new Vector3(0f, 3f, startPos.z);
                break;
            case Type.close:
                // As far below the pupil's centre (y 2, as in LookAt) as open is above it.
                finalPos = new Vector3(0f, 1f, startPos.z);
                break;
        }

        for (float t = 0f; t <= 1f; t += Time.deltaTime * 8f)
        {

            transform.localPosition = Vector3.Lerp(startPos, finalPos, t);
            yield return null;

        }

        transform.localPosition = finalPos;
    }

    public void LookAt(Vector3 point)
    {
        StopAllCoroutines();

        // The target gets the object's own z, so the move stays in the object's plane.
        point.z = transform.position.z;

        transform.localPosition = new Vector3(0f, 2f, transform.localPosition.z);

        // MoveTowards moves at most 11 world units. A point 20 units away is approached by 11
        // units, and a point 5 units away is reached exactly.
        transform.position = Vector3.MoveTowards(transform.position, point, 11f);
    }

    void Start()
    {
        // This starts at the same position that setType(Type.open) targets, with local z −1.
        transform.localPosition = new Vector3(0, 3f, -1f);
    }

    void Update()
    {

    }

}
