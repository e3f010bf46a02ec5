// Stand-in for TextMesh Pro (a text renderer, not rebuilt): a component that holds its text.
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : Component
	{
		public string text { get; set; }
	}
}
