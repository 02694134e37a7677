// Stand-in for UnityEngine (Unity 5): plain data components (camera, renderers, audio, colliders) and assets.
using System;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		float? _aspect;
		public float orthographicSize = 5f;
		public bool orthographic = true;
		public float aspect { get { return _aspect ?? (float)Screen.width / Screen.height; } set { _aspect = value; } }
		public static Camera main
		{
			get
			{
				foreach (var g in Host.live.ToArray())
					if (!g.destroyed && g.tag == "MainCamera" && g.activeInHierarchy)
						foreach (var c in g.comps) if (c is Camera k && !k.destroyed && k.enabled) return k;
				return null;
			}
		}
	}

	public class Renderer : Component
	{
		public int sortingOrder;
		public Vector3 size = new Vector3(1, 1, 0);
		public Bounds bounds { get { var s = Vector3.Scale(size, transform.lossyScale); return new Bounds(transform.position, new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z))); } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Canvas : Behaviour
	{
		public bool overrideSorting;
		public int sortingOrder;
	}
	public class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
	}

	public class Animation : Behaviour
	{
		/// <summary>
		/// Plays nothing and always returns true, whereas Unity's Animation.Play returns false when
		/// there is no clip to play.
		/// </summary>
		public bool Play() { return true; }
	}
	public class ParticleSystem : Component
	{
		public float emissionRate = 10f;
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip(name); }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		/// <summary>
		/// Play and Stop do nothing in this stub, while Unity's start and stop the clip on the
		/// source.
		/// </summary>
		public void Play() { }
		public void Stop() { }
		/// <summary>
		/// Only logs the clip's name, while Unity creates a temporary object that plays the clip
		/// and then destroys itself.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Host.Log("sound " + clip.name); }
	}
	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset;
		public Vector2 size = Vector2.one;
		public Bounds bounds
		{
			get
			{
				var s = transform.lossyScale;
				var c = transform.position + Vector3.Scale(offset, s);
				return new Bounds(new Vector3(c.x, c.y, transform.position.z), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// The size comes from a PNG IHDR or a JPEG SOF header.
		public bool LoadImage(byte[] data)
		{
			// No pixels are decoded and only width and height change, whereas Unity's LoadImage
			// decodes the whole image into the texture.
			if (data == null) return false;
			Func<int, int> u16 = i => data[i] << 8 | data[i + 1];
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = u16(16) << 16 | u16(18); height = u16(20) << 16 | u16(22);
				return true;
			}
			if (data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
				for (int i = 2; i + 9 < data.Length && data[i] == 0xFF;)
				{
					int m = data[i + 1];
					if (m == 0xFF) { i++; continue; }
					if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
					{
						height = u16(i + 5); width = u16(i + 7);
						return true;
					}
					if (m == 0xD8 || m == 0x01 || (m >= 0xD0 && m <= 0xD7)) { i += 2; continue; }
					i += 2 + u16(i + 2);
				}
			return false;
		}
	}
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture != null ? texture.name : "" }; }
	}
	public class Shader : Object { }
	public class Mesh : Object { }
	public class Font : Object { }
}
