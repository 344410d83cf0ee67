// Stand-in for Unity's value types, math, time, screen and input: only what the game and the host use.
using System;
using System.Linq;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) : this(x, y, 0) {}
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1) {}
		public static Color white { get { return new Color(1, 1, 1); } }
	}

	public struct Rect {
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size / 2; } }
	}

	public static class Mathf {
		public static int Clamp(int value, int min, int max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
		public static float Round(float f) { return (float) Math.Round(f, MidpointRounding.ToEven); }
	}

	public static class Random {
		static readonly System.Random azar = new System.Random();
		public static int Range(int min, int max) { return min >= max ? min : azar.Next(min, max); }
	}

	// Game time advances a fixed step a frame.
	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
		public static float time { get { return Motor.cuadro * deltaTime; } }
		/// <summary>
		/// Always 1 and read-only, whereas in Unity timeScale can be set to slow down or pause game
		/// time.
		/// </summary>
		public static float timeScale { get { return 1f; } }
	}

	public static class Screen {
		/// <summary>
		/// Fixed sizes in pixels, whereas Unity reports the size of the actual screen or window.
		/// </summary>
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public enum KeyCode { Escape }

	public enum TouchPhase { Began, Moved, Ended }

	public enum TextureFormat { RGB24 }

	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input {
		public static int touchCount { get { return Motor.toques.Length; } }
		public static Touch GetTouch(int index) { return Motor.toques[index]; }
		public static bool GetKey(KeyCode key) { return Motor.teclas.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Motor.teclas.Contains(key) && !Motor.teclasAntes.Contains(key); }
	}

	public class WaitForSeconds {
		internal readonly float segundos;
		public WaitForSeconds(float seconds) { segundos = seconds; }
	}

	public class WaitForEndOfFrame {}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {}

	public class UnityException : Exception {}

	// The game keeps a field of this type for a native Android plug-in that it never calls.
	public class AndroidJavaClass {}
}
