/*
 * Shows one of the types sprites by index. Index 2 falls back to index 1 after one second unless
 * force is set.
 */
using UnityEngine;
using System.Collections;

public class usta : MonoBehaviour {

    [SerializeField]
    Sprite[] types;

    public void SetType(int type, bool force = false)
    {
        // Stopping a pending revert keeps it from overwriting a sprite chosen by a later call.
        StopAllCoroutines();

        (GetComponent<Renderer>() as SpriteRenderer).sprite = types[type];

        if (type == 2 && !force)
        {
            StartCoroutine(WaitForSmile());
        }
	}

	void Start () {
	
	}
    
    IEnumerator WaitForSmile()
    {
        yield return new WaitForSeconds(1f);
        (GetComponent<Renderer>() as SpriteRenderer).sprite = types[1];
    }



}
