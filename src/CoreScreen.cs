using UnityEngine;
using System.Collections;

/// <summary>
/// Виртуальный класс катсэцен
/// </summary>
public class CoreScreen : MonoBehaviour {
	
	/// <summary>
	/// Затемнитель, который отображается под каждыи экраном
	/// </summary>
	[SerializeField]
	protected tk2dSprite dimm;

	/// <summary>
	/// Экран для возврата назад
	/// </summary>
	[SerializeField]
	protected CoreScreen backScreen;

	/// <summary>
	/// Музыка
	/// </summary>
	[SerializeField]
	protected AudioClip music;

	/// <summary>
	/// Кнопка "Назад"
	/// </summary>
	[SerializeField]
	protected CoreButton backButton;

	/// <summary>
	/// Экран по умолчанию
	/// </summary>
	static CoreScreen() {
		// No screen is active until one is shown.
		ActiveScreen = null;
	}

	/// <summary>
	/// Единое хранилище экрана, активного в данный момент
	/// </summary>
	public static CoreScreen ActiveScreen {
		get;
		private set;
	}

	public bool Interactable {
		get;
		private set;
	}

	/// <summary>
	/// Метод инициализации
	/// </summary>
	private void Awake() {
		this.OnAwake();
		// The back button is optional; when set it shares the Escape handling.
		if (backButton != null) {
			// Нажатие кнопки "Назад" обрабатывается так же, как клавиша ESC
			backButton.OnClicked += delegate(CoreButton sender) {
				this.OnBackPressed();
			};
		}
	}

	/// <summary>
	/// Защищенный метод для инициализации в дочерних классах
	/// </summary>
	protected virtual void OnAwake() {
	}

	/// <summary>
	/// Метод старта
	/// </summary>
	private void Start() {
		this.OnStart();
	}

	/// <summary>
	/// Виртуальный метод старта
	/// </summary>
	protected virtual void OnStart() {
	}

	/// <summary>
	/// Алиас. Обработают ключи, а после вызывание OnUpdate
	/// </summary>
	private void Update() {
		this.HandleKeys();
		this.HandleMouse();
		this.OnUpdate();
	}

	/// <summary>
	/// Защищенный метод апдейта для дочерних классов
	/// </summary>
	protected virtual void OnUpdate() {
	}

	/// <summary>
	/// Обработка нажатых клавиш
	/// </summary>
	private void HandleKeys() {
		// Вернуться назад
		if (Input.GetKeyDown(KeyCode.Escape)) {
			// Escape is polled by every active screen, so only the current one should be active.
			this.OnBackPressed();
		}
	}

	/// <summary>
	/// Обработка клика мыши
	/// </summary>
	private void HandleMouse() {
	}

	/// <summary>
	/// Обработка кнопки ESC - возращение в предыдущий экран
	/// </summary>
	public virtual void OnBackPressed() {

		// Можно использовать только когда экран доступен
		if (Interactable) {
			// Если открыт диалог, то закрываем его
			if (CoreDialog.ActiveDialog != null) {
				// An open dialog is closed first; the screen changes only when no dialog is up.
				CoreDialog.ActiveDialog.Close();
			// Если экран существует, переходим на него 
			} else if (backScreen != null) {
				this.backScreen.Show();
				// иначе выход из игры
			} else {
				// With no back screen, back on this screen quits the application.
				Application.Quit();
			}
		}
	}

	/// <summary>
	/// Активация экрана
	/// </summary>
	public void Show(CoreScreen backScreen = null) {

		// Сокрытие неактивного экрана
		if (ActiveScreen != null) {
			// The previous screen is hidden at once, without animation.
			ActiveScreen.Hide();
		}

		// Связывание
		ActiveScreen = this;
		if (backScreen != null) {
			// A passed back screen overrides the one set in the inspector and stays after later
			// shows.
			this.backScreen = backScreen;
		}

		// Активность
		CoreAudio.PlayMusic(music);
		gameObject.SetActive(true);
		// Input is blocked until the fade-in ends and sets this back to true.
		Interactable = false;

		// Сокрытие диалогов
		CoreDialog[] dialogs = GetComponentsInChildren<CoreDialog>();
		foreach (CoreDialog d in dialogs) {
			// Child dialogs start inactive each time the screen is shown, without running their
			// hide logic.
			d.gameObject.SetActive(false);
		}

		// Подготовка элементов перед показом
		this.OnShow();

		// Запуск анимации
		StartCoroutine(AnimShow());
	}

	/// <summary>
	/// Защищенный метод подготовки перед показом катсцен
	/// </summary>
	protected virtual void OnShow() {
	}
	
	/// <summary>
	/// Коррутина анимации появления экрана
	/// </summary>
	private IEnumerator AnimShow() {

		dimm.gameObject.SetActive(true);

		// Первоначально экран полностью затемнен
		Color startColor = new Color(dimm.color.r, dimm.color.g, dimm.color.b, 1f);
		Color finalColor = new Color(startColor.r, startColor.g, startColor.b, 0f);

		// Анимация длится четверть секунды
		float t = 0f;
		// At 4 per second the fade-in takes a quarter second; <= allows one extra frame near t =
		// 1.
		while(t <= 1f) {	
			dimm.color = Color.Lerp(startColor, finalColor, t);

			yield return null;
			t += 4f * Time.deltaTime;
		}

		// Финиш
		dimm.color = finalColor;
		// The dimm is hidden after fading so it no longer covers the screen.
		dimm.gameObject.SetActive(false);

		Interactable = true;

		// Дабы привести элементы после анимации в конечное состояние
		OnShown();
	}

	// На этом событии можно устанавливать меняющуюся в строковом формате информацию,
	// т.к. SmartLocalization не выполняется во время анимации
	protected virtual void OnShown() {
	}

	/// <summary>
	/// Сокрытие экрана
	/// </summary>
	public void Hide() {
		ActiveScreen = null;
		gameObject.SetActive(false);

		// Дабы добавить анимированное сокрытие
		OnHide();
	}

	/// <summary>
	/// Сокрытие экрана
	/// </summary>
	protected virtual void OnHide() {}
	
	/// <summary>
	/// Метод закрытия
	/// </summary>
	private void OnDisable() {
	}
}
