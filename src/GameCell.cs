using UnityEngine;
using System.Collections;

/// <summary>
/// Клетка игрового поля: пустая (по ней прокладывается путь) или с человечком
/// </summary>
public class GameCell : MonoBehaviour {

	public enum CellType {
		Walker,
		Avatar
	};

	/// <summary>
	/// Сторона клетки
	/// </summary>
	public enum EdgeType {
		None,
		Left,
		Right,
		Top,
		Bottom
	};

	/// <summary>
	/// Человечки всех цветов
	/// </summary>
	[SerializeField]
	private Avatar[] avatars;

	/// <summary>
	/// Спрайт трубы пути
	/// </summary>
	[SerializeField]
	private tk2dSprite pipe;

	// Исходный масштаб
	private Vector3 scale;

	private GameCell prevCell;
	private EdgeType edge;

	public CellType Type { get; private set; }

	public int AvatarIndex { get; private set; }

	/// <summary>
	/// Показанный человечек или null
	/// </summary>
	public Avatar avatar { get; private set; }

	public int AvatarsCount {
		get { return avatars.Length; }
	}

	/// <summary>
	/// Предыдущая клетка пути
	/// </summary>
	public GameCell PrevCell {
		get { return prevCell; }
		set {
			prevCell = value;
			Redraw();
		}
	}

	/// <summary>
	/// Сторона, через которую путь идет к следующей клетке
	/// </summary>
	public EdgeType Edge {
		get { return edge; }
		set {
			edge = value;
			Redraw();
		}
	}

	private void Awake() {
		scale = transform.localScale;
	}

	/// <summary>
	/// 0 - пустая клетка, иначе человечек avatars[data-1]
	/// </summary>
	public void Init(int data) {
		Type = data == 0 ? CellType.Walker : CellType.Avatar;
		AvatarIndex = data - 1;
		avatar = null;
		for (int i = 0; i < avatars.Length; i++) {
			avatars[i].gameObject.SetActive(i == AvatarIndex);
			if (i == AvatarIndex)
				avatar = avatars[i];
		}
	}

	public void Reset() {
		prevCell = null;
		Edge = EdgeType.None;
		AnimDisConnection();
	}

	/// <summary>
	/// Соединение: человечек улыбается, клетка пульсирует
	/// </summary>
	public void AnimConnection() {
		if (avatar != null && avatar.Mouth != null)
			avatar.Mouth.State = 1;
		StopAllCoroutines();
		StartCoroutine(AnimPulse());
	}

	public void AnimDisConnection() {
		if (avatar != null && avatar.Mouth != null)
			avatar.Mouth.State = 0;
	}

	private IEnumerator AnimPulse() {
		for (float t = 0f; t < 1f; t += 2f * Time.deltaTime) {
			transform.localScale = myTween.easePulse(scale, 0.1f, t);
			yield return null;
		}
		transform.localScale = scale;
	}

	/// <summary>
	/// Труба скрыта вне пути, иначе - спрайт первого человечка пути для соединяемых сторон
	/// </summary>
	private void Redraw() {
		GameCell first = this;
		while (first.prevCell != null)
			first = first.prevCell;

		int sides = Bit(SideOf(prevCell)) | Bit(edge);
		pipe.gameObject.SetActive(sides != 0 && first.avatar != null);
		if (sides == 0 || first.avatar == null)
			return;

		Avatar owner = first.avatar;
		switch (sides) {
		case 1 | 4: pipe.spriteId = owner.path3SpriteId; break;
		case 4 | 2: pipe.spriteId = owner.path4SpriteId; break;
		case 2 | 8: pipe.spriteId = owner.path5SpriteId; break;
		case 8 | 1: pipe.spriteId = owner.path6SpriteId; break;
		default:
			// Прямые участки: горизонтальный или вертикальный
			pipe.spriteId = (sides & 3) != 0 ? owner.path1SpriteId : owner.path2SpriteId;
			break;
		}
	}

	// Left - 1, Right - 2, Top - 4, Bottom - 8
	private static int Bit(EdgeType side) {
		return side == EdgeType.None ? 0 : 1 << ((int)side - 1);
	}

	/// <summary>
	/// Сторона этой клетки, с которой лежит соседняя (как в GameArea.GetSide: Right - большее x)
	/// </summary>
	private EdgeType SideOf(GameCell other) {
		if (other == null)
			return EdgeType.None;
		Vector3 delta = other.transform.position - transform.position;
		if (System.Math.Abs(delta.x) > System.Math.Abs(delta.y))
			return delta.x > 0 ? EdgeType.Right : EdgeType.Left;
		return delta.y > 0 ? EdgeType.Top : EdgeType.Bottom;
	}

	private GameArea Area {
		get { return transform.parent.GetComponent<GameArea>(); }
	}

	private void OnMouseDown() {
		Area.CreatePath(this);
	}

	private void OnMouseEnter() {
		if (Input.GetMouseButton(0))
			Area.AddPath(this);
	}

	private void OnMouseUp() {
		Area.FinishPath();
	}
}
