// Stand-in for the Unity engine's value types and the components the game touches: Vector3,
// Vector4, Color, Rect, Camera, Collider/BoxCollider, Animation, Texture/Texture2D (no screen:
// ReadPixels reads blank pixels), AudioSource/AudioClip (no sound device: they keep clip, volume
// and playing state) and the coroutine yield instructions.
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y) { this.x = x; this.y = y; this.z = 0f; }

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }

		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }

		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}

		/// <summary>
		/// Compares within the same tolerance as ==, unlike Unity, whose Equals compares the
		/// components exactly.
		/// </summary>
		public override bool Equals(object other) { return other is Vector3 && this == (Vector3)other; }

		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	[Serializable]
	public struct Vector4
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
	}

	[Serializable]
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }
		public static Color green { get { return new Color(0f, 1f, 0f, 1f); } }
		public static Color red { get { return new Color(1f, 0f, 0f, 1f); } }
		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
		public static Color yellow { get { return new Color(1f, 0.92f, 0.016f, 1f); } }
		public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }

		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }

		public static bool operator !=(Color x, Color y) { return !(x == y); }

		public override bool Equals(object other) { return other is Color && this == (Color)other; }

		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }

		public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
	}

	[Serializable]
	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public enum TextAnchor
	{
		UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
	}

	public enum TextureFormat
	{
		Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds) { m_seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// Fixed fields for a 720 by 1280 screen that any code may overwrite, unlike Unity, where
		/// these are read-only and come from the render target.
		/// </summary>
		public int pixelWidth = 720;
		public int pixelHeight = 1280;
	}

	public class Collider : Component
	{
		[SerializeField] private bool m_colliderEnabled = true;

		public bool enabled
		{
			get { return m_colliderEnabled; }
			set { m_colliderEnabled = value; }
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	/// <summary>No animation clips here: Play marks it playing for a moment.</summary>
	public class Animation : Behaviour
	{
		[SerializeField] private int m_playCount;

		public bool isPlaying { get { return m_playCount > 0 && enabled; } }

		public int playCount { get { return m_playCount; } }

		/// <summary>
		/// Plays nothing and always returns true, unlike Unity, which returns false when there is
		/// no clip to play; here each call only raises the count.
		/// </summary>
		public bool Play()
		{
			m_playCount++;
			return true;
		}
	}

	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public int width { get { return m_width; } }

		public int height { get { return m_height; } }
	}

	public class Texture2D : Texture
	{
		private readonly Color[] m_pixels;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_width = width;
			m_height = height;
			m_pixels = new Color[width * height];
		}

		/// <summary>There is no screen here, so the pixels read are black.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int i = 0; i < m_pixels.Length; i++) m_pixels[i] = Color.black;
		}

		public void Apply()
		{
		}

		public Color GetPixel(int x, int y)
		{
			// Indexes the array directly, so coordinates outside the texture read another row or
			// throw, unlike Unity, which clamps or repeats them by wrap mode.
			return m_pixels[y * m_width + x];
		}
	}

	public class AudioClip : Object
	{
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			return clip;
		}
	}

	/// <summary>No sound device: the source keeps its clip, volume, loop and playing state.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[SerializeField] private float m_volume = 1f;
		public bool loop;
		[NonSerialized] public AudioClip lastOneShot;
		private bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		/// <summary>Between 0 and 1, as in Unity.</summary>
		public float volume
		{
			get { return m_volume; }
			set { m_volume = Mathf.Clamp01(value); }
		}

		public void Play() { m_playing = clip != null; }

		public void Stop() { m_playing = false; }

		public void PlayOneShot(AudioClip oneShot) { lastOneShot = oneShot; }
	}
}
