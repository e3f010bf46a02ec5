using UnityEngine;
using System.Collections;

/// <summary>
/// Виртуальный класс диалоговых окон
/// </summary>
public class CoreDialog : MonoBehaviour {

	// Скорость показа диалога
	private const float SHOWSPEED = 4f;

	// Скорость сокрытия диалога
	private const float HIDESPEED = 5f;

	/// <summary>
	/// Затемнитель, который отображается под каждым диалогом
	/// </summary>
	[SerializeField]
	protected CoreDimm dimm;

	/// <summary>
	/// Диалог по умолчанию
	/// </summary>
	static CoreDialog() {
		// No dialog is active until one is shown.
		ActiveDialog = null;
	}

	/// <summary>
	/// Единое хранилище диалога, активного в данный момент
	/// </summary>
	public static CoreDialog ActiveDialog {
		get;
		private set;
	}

	// Звук появления
	[SerializeField]
	private AudioClip slideOnSound;

	// Звук сокрытия
	[SerializeField]
	private AudioClip slideOffSound;
	
	// Делегат изменения статуса
	public delegate void OnStatusChangedEventHandler (CoreDialog sender);
	
	// Событие изменения статуса
	public event OnStatusChangedEventHandler OnStatusChanged;
	
	/// <summary>
	/// Текущий статус диалога
	/// </summary>
	private State currentState = State.Off;
	public State CurrentState {
		get { return currentState; }
		private set {
			if (currentState != value) {
				currentState = value;
				// Если у кого-то есть подписка на событие - сообщаем об этом
				if (OnStatusChanged != null)
					OnStatusChanged(this);
			}
		}
	}

	/// <summary>
	/// Результат работы с диалогом
	/// </summary>
	private Result resultState = Result.None;
	public Result ResultState {
		get { return resultState; }
		protected set {
			resultState = value;
			// Setting any result immediately starts the hide animation.
			Hide();
		}
	}

	// Положение на экране
	private Vector3 slideOnPosition;
	private Vector3 slideOffPosition;

	/// <summary>
	/// Метод инициализации
	/// </summary>
	private void Awake() {
		OnAwake();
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
	/// Защищенный метод старта для дочерних классов
	/// </summary>
	protected virtual void OnStart() {
	}

	// Следующий за активным диалог если есть
	private CoreDialog NextDialog = null;
	/// <summary>
	/// PrevDialog is the dialog to reopen when this one closes, so replaced dialogs come back in
	/// turn.
	/// </summary>
	private CoreDialog PrevDialog = null; // сокрытие текущего могла повлечь открытие предыдущего (NextDialog у PrevDialog)
	
	// Флаг инициализации
	private bool isInitialized = false;

	/// <summary>
	/// Показ диалога
	/// </summary>
	public virtual void Show() {

		// Инициализация
		if (!isInitialized) {
			slideOnPosition = this.transform.localPosition;
			// move up for 2 screen 480 * 2
			slideOffPosition = slideOnPosition + Vector3.up * 480 * 2;
			
			isInitialized = true;
		}

		// Если выводится этот диалог, то ничего не делаем
		if (ActiveDialog != this) {
			if (ActiveDialog != null) {
				// Если что-то есть активное, то процесс закрытия
				ActiveDialog.NextDialog = this;
				// Another dialog is open: it is hidden first and shows this one from its hide
				// coroutine.
				ActiveDialog.Hide();

			} else if (CurrentState == State.Off) {
				// Появляется dimm
				if (dimm != null) {
					dimm.Show(SHOWSPEED);
				}

				// Result is reset so the hide logic treats this dialog as still open until a
				// result is set.
				this.resultState = CoreDialog.Result.None;

				// Меняем зрительный фокус на модальный диалог
				CoreDialog.ActiveDialog = this;
				
				// Меняем состояние
				CurrentState = State.SlidingOn;
				// Активируем диалог
				gameObject.SetActive(true);

				// Сэмпл скользящего диалога
				CoreAudio.PlaySound(slideOnSound);

				// Запуск корутины анимации и вызов отработки при инициализации
				StartCoroutine(AnimShow());

				// Обработка открытия диалога
				OnShow();
			}
		}
	}

	// на этом событии можно устанавливать меняющуюся в строковом формате информацию,
	// т.к. SmartLocalization не выполняется во время анимации
	protected virtual void OnShow() {
	}

	/// <summary>
	/// Отработка при завершении анимации появления
	/// </summary>
	protected virtual void OnShown() {
	}
	
	/// <summary>
	/// Коррутина анимации появления диалога
	/// </summary>
	private IEnumerator AnimShow() {
		
		// Анимация длится четверть секунды
		float t = 0f;
		while(t < 1f) {	
			gameObject.transform.localPosition = myTween.easeOutBack(slideOffPosition, slideOnPosition, t);
			
			yield return null;
			// t grows by 4 per second, so the slide-in takes a quarter second.
			t += SHOWSPEED * Time.deltaTime;
		}
		
		// Доходит до финальной позиции
		gameObject.transform.localPosition = slideOnPosition;
		
		// Меняем состояние
		CurrentState = State.On;
		
		// Обработка завершенного появления диалога в дочерних классах
		OnShown();
	}

	/// <summary>
	/// Закрытие диалога
	/// </summary>
	public virtual void Close() {
		ResultState = Result.Close;
	}

	/// <summary>
	/// Удаление диалога
	/// </summary>
	public void Hide() {
		// The coroutine waits until the dialog is fully On, so Hide during slide-in is deferred,
		// not dropped.
		StartCoroutine(AnimHide());
	}
	
	/// <summary>
	/// Коррутина анимации сокрытия диалога
	/// </summary>
	private IEnumerator AnimHide() {
		
		while (CurrentState != State.On) {
			yield return null;
		}

		// Только предварительно закрываем dimm, если нет предыдущего диалога или предыдущий диалог закрыт
		if (dimm != null) {
			// With no result the dialog is only being replaced; the dimm stays if the next dialog
			// brings its own.
			if (ResultState == Result.None) {
				if ((NextDialog == null) || (NextDialog.dimm == null)) {
					dimm.Hide(HIDESPEED);
				}
			} else {
				// With a result set, the dimm stays if a previous dialog with a dimm will be
				// reopened.
				if ((PrevDialog == null) || (PrevDialog.dimm == null)) {
					dimm.Hide(HIDESPEED);
				}
			}
		}

		// Скользящий диалог
		CoreAudio.PlaySound(slideOffSound);

		// Начинается ухода с экрана
		CurrentState = State.SlidingOff;
		
		// Анимация длится пятую часть секунды
		float t = 0f;
		while(t < 1f) {	
			gameObject.transform.localPosition = myTween.easeInBack(slideOnPosition, slideOffPosition, t);
			
			yield return null;
			// At 5 per second the slide-off takes a fifth of a second.
			t += HIDESPEED * Time.deltaTime;
		}
		
		// Доходит до финальной позиции
		gameObject.transform.localPosition = slideOffPosition;
				
		// Связываем обратно
		ActiveDialog = null;
		// Deactivation comes after clearing ActiveDialog so the next Show sees no active dialog.
		gameObject.SetActive(false);
	
		// Меняем состояние
		CurrentState = State.Off;
			
		// Если есть предыдущий диалог, активируем его
		if (PrevDialog != null && NextDialog == null) {
				
			// The previous dialog is reopened only when no next dialog is waiting to replace this one.
			PrevDialog.Show();

			// PrevDialog добавляет свою ссылку на текущий, после этого его надо обнулить
			PrevDialog = null;
				
		// Елси есть следующий диалог, активируем его 
		} else if (NextDialog != null) {
				
			// Если следующий диалог это диалог выше, запоминаем ссылку на текущий
			// Для возращения обратно
			if (NextDialog.PrevDialog == null) {
				// A next dialog that already has a dialog to return to keeps it.
				NextDialog.PrevDialog = this;
			} else {
				// иначе зачищаем информацию о предыдых
				PrevDialog = null;
			}
				
			NextDialog.Show();
			// NextDialog добавляет свою ссылку на текущий, после этого его надо обнулить
			NextDialog = null;
		}
	}

	/// <summary>
	/// Статус диалога
	/// </summary>
	public enum State {
		Off,
		SlidingOn,
		On,
		SlidingOff
	};

	/// <summary>
	/// Result:
	/// - Close - закрыть
	/// - Play - перейти к играм
	/// - Exit - выход
	/// </summary>
	public enum Result {
		None,
		Close,
		Play,
		Exit
	};
	
}
