// Stand-in for 2D Toolkit (tk2d, a sprite renderer and touch UI, not rebuilt): sprites keep their
// colour, order and sprite id; the touch item takes the host's taps.
using UnityEngine;

public class tk2dSprite : Component
{
	public Color color { get; set; } = Color.white;
	public int SortingOrder { get; set; }
	public int spriteId { get; set; }
}

public class tk2dUIMask : Component
{
}

public class tk2dUIItem : Component
{
	public event System.Action OnClick;

	/// <summary>The object that gets SendMessageOnClickMethodName, with this item as argument, on a click.</summary>
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";

	/// <summary>A tap reaches the item only while it is active in the hierarchy and its collider enabled.</summary>
	public bool SimulateClick()
	{
		Collider collider = GetComponent<Collider>();
		if (!gameObject.activeInHierarchy || collider == null || !collider.enabled)
		{
			return false;
		}
		OnClick?.Invoke();
		if (sendMessageTarget != null && SendMessageOnClickMethodName.Length > 0)
		{
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this);
		}
		return true;
	}
}
