using UnityEngine;

/// <summary>
/// Человечек
/// </summary>
public class Avatar : MonoBehaviour {

	/// <summary>
	/// Цвет человечка
	/// </summary>
	[SerializeField]
	private Color color;

	/// <summary>
	/// Рот
	/// </summary>
	[SerializeField]
	private CoreToggle mouth;

	/// <summary>
	/// Глаза
	/// </summary>
	[SerializeField]
	private tk2dSprite[] eyes;

	#region paths
	// Пути из среза спрайта

	[SerializeField]
	[HideInInspector]
	public int path1SpriteId = -1;
	
	[SerializeField]
	[HideInInspector]
	public int path2SpriteId = -1;

	[SerializeField]
	[HideInInspector]
	public int path3SpriteId = -1;

	[SerializeField]
	[HideInInspector]
	public int path4SpriteId = -1;

	[SerializeField]
	[HideInInspector]
	public int path5SpriteId = -1;

	[SerializeField]
	[HideInInspector]
	public int path6SpriteId = -1;
	#endregion

	/// <summary>
	/// Цвет одежды
	/// </summary>
	public Color Color {
		get {
			return this.color;
		}
	}

	/// <summary>
	/// Задание порядка отображения
	/// </summary>
	/// <param name="order"></param>
	public void SetOrder(int order) {
		// The body sprite gets the given order; eyes and every mouth state get order + 1 so they
		// always draw above it.
		this.GetComponent<tk2dSprite>().SortingOrder = order;
		// Отображаем глаза поверх
		foreach (tk2dSprite eye in eyes) {
			eye.SortingOrder = order + 1;
		}
		// Рот тоже
		foreach (GameObject state in mouth.GetAllStates()) {
			// Every mouth state needs a tk2dSprite here, including inactive ones, so hidden states
			// keep the right order once toggled on.
			state.GetComponent<tk2dSprite>().SortingOrder = order + 1;
		}
	}

	/// <summary>
	/// Рот
	/// </summary>
	public CoreToggle Mouth {
		get {
			return this.mouth;
		}
	}

}
