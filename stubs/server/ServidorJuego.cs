// Stand-in for the game's web server: answers on a free loopback port what RecuperarDatos asks, from
// datos.json beside this file; every picture is one blank PNG.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;
using UnityEngine;

public class ServidorJuego : IDisposable {

	public readonly string url;
	readonly HttpListener oyente = new HttpListener();
	readonly JsonNode datos;
	readonly byte[] imagen = new Texture2D(64, 64).EncodeToPNG();
	readonly System.Random azar = new System.Random();

	public ServidorJuego() {
		using(Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("datos.json")) datos = JsonNode.Parse(s);
		TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
		libre.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint) libre.LocalEndpoint).Port + "/";
		libre.Stop();
		oyente.Prefixes.Add(url);
		oyente.Start();
		Task.Run(Atender);
	}

	async Task Atender() {
		while(oyente.IsListening) {
			HttpListenerContext c;
			try {
				c = await oyente.GetContextAsync();
			} catch(Exception) {
				return;
			}
			string ruta = c.Request.Url.AbsolutePath.TrimStart('/');
			JsonNode respuesta = null;
			if(ruta == "request/categorias") {
				respuesta = new JsonObject { ["categorias"] = new JsonArray(datos["categorias"].AsArray().Select(k => (JsonNode) new JsonObject {
					["id"] = k["id"].DeepClone(), ["nombre"] = k["nombre"].DeepClone(), ["puntaje_preguntas"] = k["puntaje_preguntas"].DeepClone() }).ToArray()) };
			} else if(ruta == "request/preguntas") {
				respuesta = Preguntas(HttpUtility.ParseQueryString(new StreamReader(c.Request.InputStream).ReadToEnd()));
			} else if(ruta == "request/apps") {
				respuesta = new JsonObject { ["apps"] = datos["apps"].DeepClone() };
			}
			byte[] cuerpo = respuesta != null ? Encoding.UTF8.GetBytes(respuesta.ToJsonString()) : ruta.StartsWith("img/") ? imagen : null;
			c.Response.StatusCode = cuerpo == null ? 404 : 200;
			if(cuerpo != null) c.Response.OutputStream.Write(cuerpo, 0, cuerpo.Length);
			c.Response.Close();
		}
	}

	// Up to cantidad questions of the category that are not among the repeated ones; when too few
	// remain, from all of them with borrar true.
	JsonNode Preguntas(System.Collections.Specialized.NameValueCollection form) {
		JsonNode categoria = datos["categorias"].AsArray().FirstOrDefault(k => k["id"].ToString() == form["categoria"]);
		if(categoria == null) return null;
		int id = (int) categoria["id"];
		JsonObject[] todas = categoria["preguntas"].AsArray().Select((p, n) => new JsonObject {
			["id"] = id * 100 + n + 1, ["pregunta"] = p[0].DeepClone(), ["respuesta"] = p[1].DeepClone(), ["opcion2"] = p[2].DeepClone(),
			["opcion3"] = p[3].DeepClone(), ["opcion4"] = p[4].DeepClone(), ["pista"] = p[5].DeepClone(), ["img"] = p[6].DeepClone(),
			["tiempo_respuesta"] = p[7].DeepClone() }).ToArray();
		string[] repetidas = (form["preguntas_repetidas"] ?? "").Split(';');
		int cantidad = int.Parse(form["cantidad"]);
		JsonObject[] restantes = todas.Where(p => !repetidas.Contains(p["id"].ToString())).ToArray();
		bool borrar = restantes.Length < cantidad;
		JsonObject[] elegidas = (borrar ? todas : restantes).OrderBy(p => azar.Next()).Take(cantidad).ToArray();
		return new JsonObject { ["preguntas"] = new JsonArray(elegidas), ["borrar"] = borrar };
	}

	public void Dispose() { oyente.Close(); }
}
