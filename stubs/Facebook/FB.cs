// Stand-in for the Facebook SDK for Unity: no Facebook here. Init and Login succeed; a post is accepted
// and printed with its size, unless a test sets ErrorDePublicacion.
using System;
using UnityEngine;

namespace Facebook {
	public enum HttpMethod { POST }
}

public class FBResult {
	public string Error { get; internal set; }
	public Texture2D Texture { get; internal set; }
}

public static class FB {

	public static string ErrorDePublicacion;

	public static bool IsLoggedIn { get; private set; }

	public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse = null) { onInitComplete(); }

	public static void Login(string scope, Action<FBResult> callback) {
		IsLoggedIn = true;
		Console.WriteLine("facebook: signed in (" + scope + ")");
		callback(new FBResult());
	}

	public static void Logout() {
		IsLoggedIn = false;
		Console.WriteLine("facebook: signed out");
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback, WWWForm formData) {
		byte[] imagen;
		formData.binarios.TryGetValue("image", out imagen);
		bool png = imagen != null && imagen.Length > 8 && imagen[1] == 'P' && imagen[2] == 'N' && imagen[3] == 'G';
		Console.WriteLine("facebook: " + method + " " + query + " with " + (png ? "a PNG of " : "") + (imagen == null ? 0 : imagen.Length) + " bytes" + (ErrorDePublicacion == null ? "" : ", refused"));
		callback(ErrorDePublicacion == null ? new FBResult() : new FBResult { Error = ErrorDePublicacion });
	}
}
