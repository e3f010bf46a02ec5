using UnityEngine;

public class oko : MonoBehaviour
{
    [SerializeField]
    public viecko Viecko;
    
    [SerializeField]
    public zrenicka Zrenicka;

    /// <summary>
    /// Hands the point to the pupil, which turns toward it.
    /// </summary>
    public void LookAt(Vector3 point)
    {
        Zrenicka.LookAt(point);
    }

    private void Start()
    {
        // Each blink comes a random 5 to 15 seconds after the previous one.
        timer = Random.Range(5f, 15f);
    }

    float timer;

    private void Update()
    {
        timer -= Time.deltaTime;

        if (timer <= 0f)
        {
            Viecko.Zmurk();

            timer = Random.Range(5f, 15f);
        }
    }
}
