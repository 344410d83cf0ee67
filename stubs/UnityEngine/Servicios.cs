// Stand-in for Unity's services: PlayerPrefs (kept for the run), Application, Resources, WWW over real
// HTTP, Handheld and Social. Devices print one line each.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {

	public static class PlayerPrefs {
		public static bool HasKey(string key) { return Motor.preferencias.ContainsKey(key); }
		public static int GetInt(string key) { object v; return Motor.preferencias.TryGetValue(key, out v) && v is int ? (int) v : 0; }
		public static string GetString(string key) { object v; return Motor.preferencias.TryGetValue(key, out v) && v is string ? (string) v : ""; }
		public static void SetInt(string key, int value) { Motor.preferencias[key] = value; }
		public static void SetString(string key, string value) { Motor.preferencias[key] = value; }
	}

	public static class Application {

		// The scene changes at the end of the frame.
		public static void LoadLevel(string name) { Motor.PedirEscena(name); }

		public static void Quit() {
			Console.WriteLine("quit");
			Motor.salir = true;
		}

		public static void OpenURL(string url) { Console.WriteLine("open URL: " + url); }
	}

	public static class Resources {
		public static Object Load(string path) { return Motor.Prefab(path); }
	}

	public static class Handheld {
		public static void Vibrate() { Console.WriteLine("vibrate"); }
	}

	public class WWWForm {

		internal readonly List<KeyValuePair<string, string>> campos = new List<KeyValuePair<string, string>>();
		internal readonly Dictionary<string, byte[]> binarios = new Dictionary<string, byte[]>();

		public void AddField(string fieldName, string value) { campos.Add(new KeyValuePair<string, string>(fieldName, value)); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// <summary>
		/// The fileName argument is ignored, and the part is sent with the field name as its file
		/// name, whereas Unity sends the file name passed.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { binarios[fieldName] = contents; }

		internal HttpContent Contenido() {
			if(binarios.Count == 0) return new FormUrlEncodedContent(campos);
			MultipartFormDataContent m = new MultipartFormDataContent();
			foreach(KeyValuePair<string, string> c in campos) m.Add(new StringContent(c.Value), c.Key);
			foreach(KeyValuePair<string, byte[]> b in binarios) m.Add(new ByteArrayContent(b.Value), b.Key, b.Key);
			return m;
		}
	}

	// A GET, or a POST of the form, over real HTTP; a coroutine that yields it resumes when it is done.
	public class WWW {

		static readonly HttpClient cliente = new HttpClient();
		readonly Task tarea;
		byte[] datos = new byte[0];
		string fallo;

		public WWW(string url) : this(url, null) {}

		public WWW(string url, WWWForm form) {
			Motor.descargas.Add(this);
			tarea = Descargar(url, form);
		}

		async Task Descargar(string url, WWWForm form) {
			try {
				HttpResponseMessage r = form == null ? await cliente.GetAsync(url) : await cliente.PostAsync(url, form.Contenido());
				datos = await r.Content.ReadAsByteArrayAsync();
				if(!r.IsSuccessStatusCode) fallo = (int) r.StatusCode + " " + r.ReasonPhrase;
			} catch(Exception e) {
				fallo = e.Message;
			}
		}

		public bool isDone { get { return tarea.IsCompleted; } }
		public string error { get { return fallo; } }
		public string text { get { return Encoding.UTF8.GetString(datos); } }
		public Texture2D texture { get { return Texture2D.DesdePng(datos); } }
	}

	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}
}

namespace UnityEngine.SocialPlatforms {

	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ShowAchievementsUI();
	}
}
