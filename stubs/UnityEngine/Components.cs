// Stand-in for the Unity engine's built-in components and assets (not the engine itself): camera,
// collider, renderers, sprites, particles and audio, with no rendering or sound of their own.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		/// <summary>The first active camera.</summary>
		public static Camera main
		{
			get { return EngineLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class Renderer : Component
	{
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
	}

	/// <summary>A blank placeholder that carries a name.</summary>
	public class Sprite : Object
	{
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}

	/// <summary>A blank placeholder that carries a name.</summary>
	public class AudioClip : Object
	{
	}

	public class AudioListener : Behaviour
	{
	}

	public class AudioSource : Behaviour
	{
		/// <summary>The clips played with PlayClipAtPoint, kept so that the host can show them.</summary>
		public static readonly List<AudioClip> PlayedClips = new List<AudioClip>();

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayedClips.Add(clip); }
	}
}
