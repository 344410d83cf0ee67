using GooglePlayGames;
using UnityEngine;
using Xunit;

public class PruebasPresentacion {

	[Fact]
	public void alArrancarSuenaLaMusicaCargaElBannerYSeOfreceElIngresoUnaVez () {
		using(Partida p = new Partida()){
			// The splash object exists before the title is reached.
			Assert.NotNull(GameObject.Find("Solvenix"));
			string salida = p.titulo();
			Assert.Contains("music: play musicaPresentacion", salida);
			Assert.Contains("ad: banner SmartBanner at Bottom loaded", salida);
			Assert.Contains("play games: signed in", salida);
			Assert.Contains("TextoEstado \"Perfecto!\"", p.correr("look"));
			// Sign-in is offered at launch only: visiting the list and coming back does not offer
			// it again.
			Assert.DoesNotContain("play games", p.correr("tap BotonJugar", "wait 2", "back", "wait 2"));
		}
	}

	[Fact]
	public void losBotonesDelTituloMuevenLaCamaraYCierranElJuego () {
		using(Partida p = new Partida()){
			p.titulo();
			p.correr("tap BotonJugar", "wait 2");
			// The camera shows the title at x 0, the category list at 10 and more games at -10.
			Assert.Equal(10, Camera.main.transform.position.x);
			p.correr("back", "wait 1");
			Assert.Equal(0, Camera.main.transform.position.x);
			p.correr("tap BotonMasJuegos", "wait 2");
			Assert.Equal(-10, Camera.main.transform.position.x);
			p.correr("back", "wait 1");
			Assert.Equal(0, Camera.main.transform.position.x);
			Assert.Contains("quit", p.correr("tap BotonCerrarJuego", "wait 2"));
			// Motor.salir records the quit request.
			Assert.True(Motor.salir);
		}
	}

	[Fact]
	public void elBotonDeIngresoCierraYAbreLaSesion () {
		using(Partida p = new Partida()){
			p.titulo();
			Assert.Contains("play games: signed out", p.correr("tap BotonLogin", "wait 1"));
			Assert.False(GameManager.logueado);
			Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
			Assert.Contains("BotonLogin [login]", p.correr("look"));
			Assert.Contains("play games: signed in", p.correr("tap BotonLogin", "wait 1"));
			Assert.True(GameManager.logueado);
			Assert.Contains("BotonLogin [logout]", p.correr("look"));
		}
	}

	[Fact]
	public void unIngresoRechazadoNoSeVuelveAOfrecer () {
		// The flag is static, so it is reset in finally.
		PlayGamesPlatform.RechazarIngreso = true;
		try {
			using(Partida p = new Partida()){
				Assert.Contains("play games: sign-in refused", p.titulo());
				Assert.False(GameManager.logueado);
				Assert.Equal(0, PlayerPrefs.GetInt("aceptaLogueo"));
				Assert.Contains("BotonLogin [login]", p.correr("look"));
				// The next launch offers no sign-in and reveals the menu buttons, more games too.
				Motor.CargarEscena("Main");
				Assert.DoesNotContain("play games", p.correr("wait 1.2"));
				// A normalized time above 0 means the reveal animation has started.
				Assert.True(GameObject.Find("BotonMasJuegos").animation["botonJugar"].normalizedTime > 0);
			}
		} finally {
			PlayGamesPlatform.RechazarIngreso = false;
		}
	}

	[Fact]
	public void logrosYRankingSoloConSesionYCalificarAbreLaTienda () {
		using(Partida p = new Partida()){
			p.titulo();
			p.correr("tap BotonLogin", "wait 1");
			// The first login tap signs out, so rate opens the store while achievements and
			// leaderboard do nothing.
			string salida = p.correr("tap BotonRate", "wait 1", "tap BotonLogros", "wait 1", "tap BotonRanking", "wait 1");
			Assert.Contains("open URL: " + GameManager.urlAndroidStore, salida);
			Assert.DoesNotContain("achievements", salida);
			Assert.DoesNotContain("leaderboard", salida);
			p.correr("tap BotonLogin", "wait 1");
			salida = p.correr("tap BotonLogros", "wait 1", "tap BotonRanking", "wait 1");
			Assert.Contains("play games: achievements shown", salida);
			Assert.Contains("play games: leaderboard YOUR_LEADERBOARD_ID shown", salida);
		}
	}

	[Fact]
	public void laMusicaCambiaConLaRondaYSeApagaDesdeElTitulo () {
		using(Partida p = new Partida()){
			string salida = p.ronda();
			Assert.Contains("music: stop musicaPresentacion", salida);
			// The round plays one of two game tracks.
			Assert.Matches("music: play musicaJuego[12]", salida);
			Assert.Contains("music: play musicaPresentacion", p.correr("back", "wait 1", "tap botonSalir", "wait 2"));
			Assert.Contains("music: stop musicaPresentacion", p.correr("tap botonMusicaOn", "wait 1"));
			// The music switch is saved as 0 for off and 1 for on.
			Assert.Equal(0, PlayerPrefs.GetInt("musica"));
			Assert.Contains("botonMusicaOn [musicaOff]", p.correr("look"));
			Assert.Contains("music: play musicaPresentacion", p.correr("tap botonMusicaOn", "wait 1"));
			Assert.Equal(1, PlayerPrefs.GetInt("musica"));
		}
	}

	[Fact]
	public void masJuegosListaLasAppsDelServidorYAbreSuDireccion () {
		using(Partida p = new Partida()){
			p.titulo();
			string lista = p.correr("tap BotonMasJuegos", "wait 3", "look");
			Assert.Contains("Nombre \"App de ejemplo 1\"", lista);
			Assert.Contains("Nombre \"App de ejemplo 2\"", lista);
			// Apps are tapped by their displayed name.
			Assert.Contains("open URL: market://details?id=com.ejemplo.app2", p.correr("tap App de ejemplo 2", "wait 1"));
			p.correr("back", "wait 1");
			Assert.Equal(0, Camera.main.transform.position.x);
		}
	}
}
