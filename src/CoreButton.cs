using UnityEngine;
using System.Collections;

/// <summary>
/// Базовый класс кнопок
/// </summary>
[RequireComponent(typeof(tk2dUIItem))]
public class CoreButton : MonoBehaviour {

	// Делегат нажатия
	public delegate void OnClickedEventHandler(CoreButton sender);

	// Событие нажатия
	public event OnClickedEventHandler OnClicked;

	// Исходный масштаб кнопки
	private Vector3 scale;

	/// <summary>
	/// Метод инициализации
	/// </summary>
	private void Awake() {
		scale = transform.localScale;

		// Нажатие на tk2dUIItem передается подписчикам
		GetComponent<tk2dUIItem>().OnClick += delegate {
			if (OnClicked != null)
				OnClicked(this);
		};
	}

	/// <summary>
	/// Появление кнопки с анимацией масштаба за 1/speed секунды
	/// </summary>
	public void Show(float speed) {
		gameObject.SetActive(true);
		StopAllCoroutines();
		StartCoroutine(AnimShow(speed));
	}

	/// <summary>
	/// Коррутина анимации появления
	/// </summary>
	private IEnumerator AnimShow(float speed) {
		float t = 0f;
		while (t < 1f) {
			transform.localScale = myTween.easeOutBack(Vector3.zero, scale, t);
			yield return null;
			t += speed * Time.deltaTime;
		}
		transform.localScale = scale;
	}

	/// <summary>
	/// Мгновенное сокрытие кнопки
	/// </summary>
	public void Hide() {
		gameObject.SetActive(false);
	}
}
