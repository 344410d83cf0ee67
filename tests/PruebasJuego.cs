/*
 * Tests of playing a round: scoring, streak bonuses, the three help items, the store, the exit and
 * settings popups, score limits and the end-of-round stats. Each test starts a round with
 * p.ronda(), shows each question with p.pregunta() and answers with p.responder(bool) or by
 * tapping an option by its text. Results are read from GameManager's static fields, guiText on
 * named objects, PlayerPrefs and the text returned by correr. Several tests set GameManager fields
 * or PlayerPrefs directly to reach a case quickly, such as near-maximum score or a given coin
 * count.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PruebasJuego {

	/// <summary>
	/// Throws a NullReferenceException if no object has that name, since GameObject.Find returns
	/// null.
	/// </summary>
	static string texto (string nombre) {
		return GameObject.Find(nombre).guiText.text;
	}

	/// <summary>
	/// Texts of every block tagged BloqueRespuesta; their order is not fixed, so callers sort them
	/// or use Contains.
	/// </summary>
	static string[] respuestas () {
		return GameObject.FindGameObjectsWithTag("BloqueRespuesta").Select(b => b.GetComponent<BloqueRespuesta>().textoRespuesta).ToArray();
	}

	[Fact]
	public void unaRondaDeVeintePreguntasConAciertosErroresYTiempoAgotado () {
		using(Partida p = new Partida()){
			p.ronda();
			p.pregunta();
			Assert.Equal("1/20", texto("Preguntas"));
			Assert.InRange(int.Parse(texto("Contador")), 1, GameManager.tiempoRespuesta - 1);
			Assert.Equal(GameManager.preguntaActual, texto("TextoPregunta"));
			Assert.Equal(GameManager.opciones.OrderBy(o => o), respuestas().OrderBy(o => o));
			// A correct answer gives 20 points and 10 coins.
			Assert.Contains("sound: sonidoCorrecto", p.responder(true));
			Assert.Equal("20 pts", texto("Puntaje"));
			Assert.Equal(10, GameManager.monedas);
			p.pregunta();
			// Taps the first option that is not the right one, which takes the 20 points back to
			// 0.
			string salida = p.correr("tap " + GameManager.opciones.First(o => o != GameManager.respuestaCorrecta), "look");
			Assert.Contains("vibrate", salida);
			Assert.Contains("PuntajeGanado \"-20\"", salida);
			Assert.Contains("Mensaje [cartelIncorrecto]", p.correr("wait 3", "look"));
			Assert.Equal(0, GameManager.puntaje);
			p.correr("wait 1");
			p.pregunta();
			// Waiting one second past tiempoRespuesta shows cartelTiempo and leaves the counter at
			// 0.
			Assert.Contains("Mensaje [cartelTiempo]", p.correr("wait " + (GameManager.tiempoRespuesta + 1), "look"));
			Assert.Equal("0", texto("Contador"));
			p.correr("wait 3");
			// Questions 4 to 20 are all answered right: 17 × 20 = 340 points, because the first 20
			// were lost to the wrong answer and the timeout at 0 removes nothing, and 1 + 17 = 18
			// correct answers.
			for(int i = 3; i < 20; i++){
				p.pregunta();
				p.responder(true);
			}
			Assert.Equal("20/20", texto("Preguntas"));
			Assert.Equal(17 * 20, GameManager.puntaje);
			Assert.Equal(18, GameManager.respuestasCorrectas);
			Assert.NotNull(GameObject.Find("Stats"));
		}
	}

	[Fact]
	public void cincoAciertosSeguidosDanElBonusYDiezElMega () {
		using(Partida p = new Partida()){
			p.ronda();
			for(int i = 0; i < 4; i++){
				p.pregunta();
				p.responder(true);
			}
			p.pregunta();
			Assert.Contains("Bonus [Bonus]", p.correr("tap " + GameManager.respuestaCorrecta, "look"));
			// After five in a row: 5 answers × 10 coins plus a bonus of 5 × 20. After ten: 10 ×
			// 10, plus that bonus, plus 10 × 20 for the mega bonus.
			Assert.Equal(5 * 10 + 5 * 20, GameManager.monedas);
			p.correr("wait 4");
			Assert.Null(GameObject.Find("Bonus"));
			for(int i = 0; i < 4; i++){
				p.pregunta();
				p.responder(true);
			}
			p.pregunta();
			Assert.Contains("BonusMega [BonusMega]", p.correr("tap " + GameManager.respuestaCorrecta, "look"));
			Assert.Equal(10 * 10 + 5 * 20 + 10 * 20, GameManager.monedas);
		}
	}

	[Fact]
	public void lasAyudasDanPistaQuitanDosYRespondenYSinAyudasSuenaElError () {
		using(Partida p = new Partida()){
			p.ronda();
			p.pregunta();
			// With no helps left, tapping a help only plays the error sound; the test then grants
			// one of each.
			Assert.Contains("sound: sonidoError", p.correr("tap AyudaPista"));
			GameManager.ayudaPista = GameManager.ayuda50 = GameManager.ayudaComodin = 1;
			Assert.Contains("TextoPista \"" + GameManager.pista + "\"", p.correr("tap AyudaPista", "wait 1", "look"));
			Assert.Equal(0, GameManager.ayudaPista);
			p.responder(true);
			p.pregunta();
			// 50/50 leaves two answer blocks, one of them the right answer.
			p.correr("tap Ayuda50", "wait 2");
			Assert.Equal(2, respuestas().Length);
			Assert.Contains(GameManager.respuestaCorrecta, respuestas());
			Assert.Equal(0, GameManager.ayuda50);
			p.responder(true);
			p.pregunta();
			// The wildcard answers the question for the player, making the third correct answer.
			Assert.Contains("sound: sonidoCorrecto", p.correr("tap AyudaComodin", "wait 1"));
			Assert.Equal(3, GameManager.respuestasCorrectas);
			Assert.Equal(0, GameManager.ayudaComodin);
			// Once the round goes on, the wildcard button is still listed, but with none left a
			// tap only plays the error sound.
			Assert.Contains("AyudaComodin", p.correr("wait 4", "tap CartelAccion", "wait 4", "look"));
			Assert.Contains("sound: sonidoError", p.correr("tap AyudaComodin"));
		}
	}

	[Fact]
	public void laTiendaCanjeaLoQueCubrenLasMonedasYAlCerrarSigueLaRonda () {
		using(Partida p = new Partida()){
			p.ronda();
			// 70 coins cover the 50/50 redeem, which leaves 30; after that one of the three store
			// blocks stays enabled and the wildcard is refused for lack of coins.
			GameManager.monedas = 70;
			p.correr("tap BannerStore", "wait 2");
			// Assert.False uses Unity's bool conversion of GameObject, so it passes when Find
			// returns null.
			Assert.False(GameObject.Find("CartelAccion"));
			Assert.Contains("saldoDisponible \"Disponible : 70\"", p.correr("look"));
			Assert.Contains("mensaje \"Canje realizado!\"", p.correr("tap BotonCanjear50", "wait 1", "look"));
			Assert.Equal(30, GameManager.monedas);
			Assert.Equal(2, GameManager.ayuda50);
			bool[] habilitados = GameObject.FindGameObjectsWithTag("BloqueStore").Select(b => b.GetComponent<BloqueStore>().habilitado).ToArray();
			Assert.Equal(new[] { true, false, false }, habilitados);
			string salida = p.correr("tap BotonCanjearComodin", "wait 1", "look");
			Assert.Contains("sound: sonidoError", salida);
			Assert.Contains("mensaje \"No tienes suficientes monedas\"", salida);
			Assert.Equal(0, GameManager.ayudaComodin);
			p.correr("tap CerrarStore", "wait 2");
			Assert.Null(GameObject.Find("Store"));
			Assert.False(GameManager.popup);
			Assert.NotNull(GameObject.Find("BotonSettings"));
			Assert.Contains("Ayuda50 [Ayuda50]", p.correr("look"));
			p.pregunta();
			Assert.True(GameManager.jugando);
		}
	}

	[Fact]
	public void elPopupDeSalidaContinuaOVuelveAlTituloConElPuntajeGuardado () {
		using(Partida p = new Partida()){
			// Stored score 40; a correct answer brings the round to 60, and leaving through the
			// exit popup sets GameManager.puntaje back to 40.
			PlayerPrefs.SetInt("puntaje", 40);
			p.ronda();
			p.pregunta();
			p.responder(true);
			p.correr("back", "wait 1");
			Assert.NotNull(GameObject.Find("PopupSalir"));
			Assert.False(GameManager.clickHabilitado);
			p.correr("tap botonContinuar", "wait 2");
			Assert.Null(GameObject.Find("PopupSalir"));
			Assert.Null(GameObject.Find("fondoNegro"));
			Assert.True(GameManager.clickHabilitado);
			Assert.Equal(60, GameManager.puntaje);
			p.correr("back", "wait 1", "tap botonSalir", "wait 2");
			Assert.Equal(0, Camera.main.transform.position.x);
			Assert.Equal(40, GameManager.puntaje);
		}
	}

	[Fact]
	public void elPuntajeQuedaEntreCeroYUnMillonYElTiempoAgotadoResta () {
		using(Partida p = new Partida()){
			p.ronda();
			p.pregunta();
			// 999990 + 20 would be 1000010 and is capped at 1000000; a timeout then takes 20 away.
			GameManager.puntaje = 999990;
			p.responder(true);
			Assert.Equal(1000000, GameManager.puntaje);
			p.pregunta();
			p.correr("wait " + (GameManager.tiempoRespuesta + 4));
			Assert.Equal(1000000 - 20, GameManager.puntaje);
			p.pregunta();
			GameManager.puntaje = 0;
			// At 0 a wrong answer shows a gain of "0" and a timeout leaves 0, so the score never
			// goes below zero.
			Assert.Contains("PuntajeGanado \"0\"", p.correr("tap " + GameManager.opciones.First(o => o != GameManager.respuestaCorrecta), "look"));
			p.correr("wait 4");
			Assert.Equal(0, GameManager.puntaje);
			p.pregunta();
			p.correr("wait " + (GameManager.tiempoRespuesta + 4));
			Assert.Equal(0, GameManager.puntaje);
		}
	}

	[Fact]
	public void alFinalDeLaRondaSeGuardanYSeMuestranElPorcentajeElPuntajeLasMonedasYLasAyudas () {
		using(Partida p = new Partida()){
			// Ciencia ficcion is stored under porcentaje_categoria_3; 15 of 20 right gives the 75%
			// shown and saved.
			p.ronda("Ciencia ficcion");
			GameManager.monedas = 50;
			p.correr("tap BannerStore", "wait 2", "tap BotonCanjearPistas", "wait 1", "tap CerrarStore", "wait 2");
			for(int i = 0; i < 20; i++){
				p.pregunta();
				p.responder(i < 15);
			}
			Assert.Contains("Resultado \"Correctas: 15/20 / 75% / Puntaje: 300 / Monedas: 620\"", p.correr("look"));
			Assert.Equal(75, PlayerPrefs.GetInt("porcentaje_categoria_3"));
			Assert.Equal(300, PlayerPrefs.GetInt("puntaje"));
			Assert.Equal(620, PlayerPrefs.GetInt("monedas"));
			p.correr("tap CerrarStats", "wait 2");
			Assert.Null(GameObject.Find("Stats"));
			Assert.Equal(0, Camera.main.transform.position.x);
			string lista = p.correr("tap BotonJugar", "wait 3", "look");
			Assert.Contains("porcentajeCategoria \"75%\"", lista);
			Assert.Contains("Extra [extraAprobada]", lista);
			// Loading Main again must keep the 3 clue helps and the 620 coins.
			Motor.CargarEscena("Main");
			Assert.Equal(3, GameManager.ayudaPista);
			Assert.Equal(620, GameManager.monedas);
		}
	}

	[Fact]
	public void elPopupDeOpcionesCambiaLosAjustesYAlContinuarSigueLaRonda () {
		using(Partida p = new Partida()){
			p.ronda();
			p.correr("tap BotonSettings", "wait 1");
			Assert.True(GameManager.popup);
			// Tapping the vibration button turns it off and stores 0 under "vibracion", so the
			// later wrong answer must not vibrate.
			Assert.Contains("botonVibracionOn [vibracionOff]", p.correr("tap botonVibracionOn", "wait 1", "look"));
			Assert.Equal(0, PlayerPrefs.GetInt("vibracion"));
			p.correr("tap botonContinuar", "wait 2");
			Assert.Null(GameObject.FindGameObjectWithTag("PopupSettings"));
			Assert.False(GameManager.popup);
			p.pregunta();
			Assert.True(GameManager.jugando);
			Assert.DoesNotContain("vibrate", p.responder(false));
		}
	}
}
