// Stand-in for the Unity engine (not Unity): the built-in components and assets the game's
// scripts use. Nothing is drawn or simulated: values are stored, and a sound that plays is
// written to the player log.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5, aspect = 16f / 9;

		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class Texture : Object
	{
		public int height;
	}

	public class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Vector2 mainTextureScale;

		public Material()
		{
		}

		public Material(Material source)
		{
			name = source.name;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		internal bool visible;
		private Material shared;
		private bool ownCopy;

		// The first read gives the renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (!ownCopy && shared != null)
				{
					shared = new Material(shared);
					ownCopy = true;
				}
				return shared;
			}
			set
			{
				shared = value;
				ownCopy = false;
			}
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public class AudioClip : Object
	{
		public float length = 0.5f;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public AudioClip clip;
		private float playingUntil;

		public bool isPlaying
		{
			get { return Time.realtimeSinceStartup < playingUntil; }
		}

		public void Play()
		{
			PlayOneShot(clip);
		}

		public void PlayOneShot(AudioClip sound)
		{
			playingUntil = Time.realtimeSinceStartup + sound.length;
			Debug.Log("sound " + sound.name + " at volume " + volume);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class Collision2D
	{
		public Transform transform;
	}
}
