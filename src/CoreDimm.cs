using UnityEngine;
using System.Collections;

/// <summary>
/// Затемнитель в диалоге
/// </summary>
[RequireComponent(typeof(tk2dSprite))]
public class CoreDimm : MonoBehaviour {

	// Значение затемнения
	private const float DIMMVALUE = .85f;

	private tk2dSprite sprite;

	private void Awake() {
		// The dimm starts fully transparent, so its first Show fades from zero.
		sprite = GetComponent<tk2dSprite>();

		// Изначально делаем dimm прозрачным
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
	}

	/// <summary>
	/// Появление
	/// </summary>
	public void Show(float speed = 1) {
		gameObject.SetActive(true);
		// Stopping running fades lets a Show interrupt a Hide and continue from the current alpha.
		StopAllCoroutines();
		StartCoroutine(AnimShow(speed));
	}
	
	/// <summary>
	/// Коррутина анимации появления dimm
	/// </summary>
	private IEnumerator AnimShow(float speed) {
	
		Color startColor = sprite.color;
		Color finalColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, DIMMVALUE);
		
		float t = 0f;
		while(t < 1f) {	
			sprite.color = Color.Lerp(startColor, finalColor, t);
			yield return null;
			// At speed 4 the fade takes a quarter second; speed must be positive or the loop never
			// ends.
			t += speed * Time.deltaTime;
		}
		
		sprite.color = finalColor;
	}

	/// <summary>
	/// Сокрытие
	/// </summary>
	public void Hide(float speed = 1) {
		// Если он активен только тогда скрываем его
		if (gameObject.activeSelf) {
			// An inactive dimm cannot run coroutines, so Hide is skipped for it.
			StopAllCoroutines();
			StartCoroutine(AnimHide(speed));
		}
	}

	/// <summary>
	/// Коррутина анимации сокрытия dimm
	/// </summary>
	private IEnumerator AnimHide(float speed) {
	
		Color startColor = sprite.color;
		Color finalColor = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0f);
		
		float t = 0f;
		while(t < 1f) {	
			sprite.color = Color.Lerp(startColor, finalColor, t);
			yield return null;
			t += speed * Time.deltaTime;
		}
		
		sprite.color = finalColor;
		
		// Deactivated only after the fade so it stops blocking what lies underneath.
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Обработка клика
	/// </summary>
	private void Click() {
	}
}
