// Stand-in for Unity's built-in components (animation, audio, text, sprites, camera, 2D colliders) and
// textures. Nothing is drawn or heard: the devices print one line each.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine {

	// A clip's clock; the host may name a message that is sent to the object when a play ends.
	public class AnimationState {
		public float length = 0.5f;
		public float speed = 1;
		public string evento;
		internal float tiempo;
		internal bool reproduciendo;
		public float normalizedTime { get { return tiempo / length; } set { tiempo = value * length; } }
	}

	public class Animation : Component {

		public string clip;
		public bool playAutomatically;
		Dictionary<string, AnimationState> estados = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState s;
				// An unknown name creates a new state here, whereas Unity returns null for a clip
				// that does not exist.
				if(!estados.TryGetValue(name, out s)) estados[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play() { return clip != null && Play(clip); }

		public bool Play(string animation) {
			AnimationState s = this[animation];
			foreach(AnimationState o in estados.Values) o.reproduciendo = false;
			s.reproduciendo = true;
			// This always returns true, whereas Unity returns false when the clip cannot be
			// played.
			return true;
		}

		internal void Avanzar(float dt) {
			foreach(AnimationState s in estados.Values.Where(s => s.reproduciendo).ToList()) {
				s.tiempo += dt * s.speed;
				if((s.speed > 0 && s.tiempo >= s.length) || (s.speed < 0 && s.tiempo <= 0)) {
					s.reproduciendo = false;
					s.tiempo = 0;
					if(s.evento != null) gameObject.SendMessage(s.evento);
				}
			}
		}

		internal override Component Copiar() {
			Animation a = (Animation) base.Copiar();
			a.estados = estados.ToDictionary(e => e.Key, e => new AnimationState { length = e.Value.length, speed = e.Value.speed, evento = e.Value.evento });
			return a;
		}
	}

	public class AudioClip : Object {}

	public class AudioSource : Component {

		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("music: play " + clip.name);
		}

		public void Stop() {
			if(isPlaying) Console.WriteLine("music: stop " + clip.name);
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("sound: " + clip.name);
		}
	}

	public class GUIText : Component {
		public string text = "";
		public int fontSize;
	}

	public class TextMesh : Component {
		public string text = "";
		public int fontSize;
	}

	public class Renderer : Component {

		public string sortingLayerName;
		public int sortingOrder;

		public Bounds bounds {
			get {
				SpriteRenderer s = this as SpriteRenderer;
				Vector3 tamano = s == null || s.sprite == null ? Vector3.zero : Vector3.Scale(s.sprite.tamano, transform.lossyScale);
				return new Bounds(transform.position, tamano);
			}
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Sprite : Object {

		internal Vector2 tamano;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			// The pivot is ignored, so bounds stay centred on the object, whereas in Unity a pivot
			// of zero puts the sprite's lower left corner at the object.
			return new Sprite { name = texture.name, tamano = new Vector2(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit) };
		}
	}

	// Nothing is rendered: a texture is its size, and its pixels are all black.
	public class Texture2D : Object {

		public readonly int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) {}

		internal static Texture2D DesdePng(byte[] datos) {
			bool png = datos.Length > 24 && datos[1] == 'P' && datos[2] == 'N' && datos[3] == 'G';
			return png ? new Texture2D(Entero(datos, 16), Entero(datos, 20)) : new Texture2D(8, 8);
		}

		static int Entero(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }

		/// <summary>
		/// Both of these do nothing here. Unity's ReadPixels copies from the active render target
		/// and Apply uploads the pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) {}

		public void Apply() {}

		public byte[] EncodeToPNG() {
			MemoryStream filas = new MemoryStream();
			using(ZLibStream z = new ZLibStream(filas, CompressionLevel.Optimal, true)) {
				byte[] fila = new byte[1 + 3 * width];
				for(int y = 0; y < height; y++) z.Write(fila, 0, fila.Length);
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] cabecera = new byte[13];
			Poner(cabecera, 0, width);
			Poner(cabecera, 4, height);
			cabecera[8] = 8;
			cabecera[9] = 2;
			Bloque(png, "IHDR", cabecera);
			Bloque(png, "IDAT", filas.ToArray());
			Bloque(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Poner(byte[] d, int i, int v) { d[i] = (byte) (v >> 24); d[i + 1] = (byte) (v >> 16); d[i + 2] = (byte) (v >> 8); d[i + 3] = (byte) v; }

		static void Bloque(Stream s, string tipo, byte[] datos) {
			byte[] b = new byte[12 + datos.Length];
			Poner(b, 0, datos.Length);
			for(int i = 0; i < 4; i++) b[4 + i] = (byte) tipo[i];
			datos.CopyTo(b, 8);
			uint crc = 0xFFFFFFFF;
			for(int i = 4; i < 8 + datos.Length; i++) {
				crc ^= b[i];
				for(int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint) -(int) (crc & 1));
			}
			Poner(b, 8 + datos.Length, (int) ~crc);
			s.Write(b, 0, b.Length);
		}
	}

	public class Camera : Component {

		public float orthographicSize = 5;

		public static Camera main {
			get { return Motor.Activos().Where(g => g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		float UnidadesPorPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>
		/// This maps linearly around the camera's position and ignores rotation and perspective,
		/// whereas Unity applies the camera's full projection.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x - Screen.width / 2f) * UnidadesPorPixel, c.y + (position.y - Screen.height / 2f) * UnidadesPorPixel, 0);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 c = transform.position;
			return new Vector3((position.x - c.x) / UnidadesPorPixel + Screen.width / 2f, (position.y - c.y) / UnidadesPorPixel + Screen.height / 2f, 0);
		}
	}

	// A box centred on the object, scaled with it.
	public class Collider2D : Component {

		public Vector2 size = new Vector2(1, 1);

		internal bool Contiene(Vector2 p) {
			Vector3 c = transform.position, s = transform.lossyScale;
			return Math.Abs(p.x - c.x) <= size.x * Math.Abs(s.x) / 2 && Math.Abs(p.y - c.y) <= size.y * Math.Abs(s.y) / 2;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
	}

	public static class Physics2D {

		// A point test: the collider of the active object under the point, the newest where several overlap.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) {
			RaycastHit2D hit = new RaycastHit2D();
			foreach(Collider2D c in Motor.Activos().SelectMany(g => g.componentes.OfType<Collider2D>())) {
				if(c.Contiene(origin)) hit.collider = c;
			}
			return hit;
		}
	}
}
