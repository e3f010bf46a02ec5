using UnityEngine;

/// <summary>
/// Кнопка с переключателем
/// </summary>
public class CoreToggle : CoreButton {

	/// <summary>
	/// Текущее состояние
	/// </summary>
	[SerializeField]
	private int state;

	/// <summary>
	/// Тип перехода из состояния в состояние
	/// </summary>
	public enum ToggleTransition {
		None,
		Fade
	};
	[SerializeField]
	protected ToggleTransition toggleTransition = ToggleTransition.None;

	/// <summary>
	/// Объекты состояний; null - пустое состояние
	/// </summary>
	[SerializeField]
	private GameObject[] states;

	/// <summary>
	/// Установка состояния
	/// </summary>
	public int State {
		get {
			return state;
		}
		set {
			state = value;

			// состояние определяется активностью объекта
			for (int i = 0; i < states.Length; i++) {
				if (states[i] != null) {
					// Only the object at the chosen index is active; null entries stand for an
					// empty state, and an out-of-range value hides all.
					states[i].SetActive(i == value);
				}
			}
		}
	}

	/// <summary>
	/// Список состояний
	/// </summary>
	public GameObject[] GetAllStates() {
		return states;
	}

}
