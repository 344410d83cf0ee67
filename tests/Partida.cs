using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A run of the host against a new server stand-in, with what the devices print kept apart.
/// </summary>
public class Partida : IDisposable {

	readonly ServidorJuego servidor;
	readonly Anfitrion anfitrion;
	readonly StringWriter salida = new StringWriter();
	readonly TextWriter consola = Console.Out;

	public Partida (string url = null) {
		Console.SetOut(salida);
		// A new process of the game starts with these statics as declared; nothing in the game resets them.
		GameManager.popup = false;
		ControladorBonus.contador = 0;
		FB.Logout();
		servidor = url == null ? new ServidorJuego() : null;
		anfitrion = new Anfitrion(url ?? servidor.url);
	}

	// Runs the commands and returns what they printed.
	public string correr (params string[] comandos) {
		int desde = salida.GetStringBuilder().Length;
		foreach(string c in comandos){
			anfitrion.ejecutar(c);
		}
		return salida.ToString().Substring(desde);
	}

	public string titulo () {
		return correr("wait 3");
	}

	// From the start to the round's first action sign in the category.
	public string ronda (string categoria = "Clasicos") {
		return titulo() + correr("tap BotonJugar", "wait 3", "tap " + categoria, "wait 4");
	}

	// Taps the action sign and waits until the answers can be tapped.
	public string pregunta () {
		return correr("tap CartelAccion", "wait 4");
	}

	public string responder (bool bien) {
		string respuesta = GameManager.respuestaCorrecta;
		if(!bien){
			respuesta = Array.Find(GameManager.opciones, o => o != respuesta);
		}
		return correr("tap " + respuesta, "wait 4");
	}

	public void Dispose () {
		Console.SetOut(consola);
		if(servidor != null){
			servidor.Dispose();
		}
	}
}
