using System;
using UnityEngine;

/// <summary>
/// Starts the server stand-in unless a SERVER_URL is given, loads the splash scene and runs the
/// commands read from standard input until the input ends or the game quits.
/// </summary>
public static class Program {

	public static void Main (string[] args) {
		using(ServidorJuego servidor = args.Length > 0 ? null : new ServidorJuego()){
			Anfitrion anfitrion = new Anfitrion(args.Length > 0 ? args[0] : servidor.url);
			string linea;
			while(!Motor.salir && (linea = Console.ReadLine()) != null){
				anfitrion.ejecutar(linea);
			}
		}
	}

}
