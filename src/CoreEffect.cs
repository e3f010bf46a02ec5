using UnityEngine;
using System.Collections;

/// <summary>
/// Эффект появления (медаль)
/// </summary>
public class CoreEffect : MonoBehaviour {

	// Скорость анимации
	private const float SPEED = 2f;

	// Исходный масштаб
	private Vector3 scale;

	private void Awake() {
		scale = transform.localScale;
	}

	/// <summary>
	/// Запуск эффекта: пружинистое появление
	/// </summary>
	public void Play() {
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(AnimPlay());
	}

	/// <summary>
	/// Коррутина анимации эффекта
	/// </summary>
	private IEnumerator AnimPlay() {
		float t = 0f;
		while (t < 1f) {
			transform.localScale = myTween.easeSpring(Vector3.zero, scale, t);
			yield return null;
			t += SPEED * Time.deltaTime;
		}
		transform.localScale = scale;
	}
}
