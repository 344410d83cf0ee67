/*
 * Tests sharing a question to Facebook during a round, through FacebookHandler and the FB class.
 * The first test starts and logs in by hand, signs out, then shows that one banner tap signs in
 * and a second posts a PNG of the question before the banner is removed. The second makes the post
 * fail and checks that the error is shown, the banner is gone and scoring still works.
 */
using UnityEngine;
using Xunit;

public class PruebasFacebook {

	[Fact]
	public void compartirIngresaPrimeroYLuegoPublicaLaCapturaDeLaPregunta () {
		using(Partida p = new Partida()){
			p.ronda();
			p.pregunta();
			Assert.NotNull(GameObject.Find("CargandoFace"));
			// CargandoFace stays on screen until these two calls are run; only after them does the
			// share banner appear.
			FacebookHandler.CallFBInit();
			FacebookHandler.CallFBLogin();
			Assert.Null(GameObject.Find("CargandoFace"));
			Assert.Contains("BannerFace [bannerFaceCompartir]", p.correr("look"));
			// Signing out first makes the next banner tap sign in with email and publish_actions
			// rather than post.
			Assert.Contains("facebook: signed out", p.correr("tap LogoutFace"));
			string salida = p.correr("tap BannerFace", "wait 1", "look");
			Assert.Contains("facebook: signed in (email,publish_actions)", salida);
			Assert.Contains("Alerta \"Login was successful!\"", salida);
			salida = p.correr("tap BannerFace", "wait 0.6", "look");
			Assert.Matches("facebook: POST me/photos with a PNG of [0-9]+ bytes\n", salida);
			Assert.Contains("Alerta \"Excelente! / La pregunta se ha publicado en Facebook!\"", salida);
			p.correr("wait 1");
			Assert.Null(GameObject.Find("BannerFace"));
			Assert.Null(GameObject.Find("CargandoFace"));
			p.responder(true);
			Assert.Equal(1, GameManager.respuestasCorrectas);
		}
	}

	[Fact]
	public void unaPublicacionFallidaMuestraElErrorYQuitaElBanner () {
		// Static field, so it is reset in finally to keep the failure out of other tests.
		FB.ErrorDePublicacion = "sin conexion";
		try {
			using(Partida p = new Partida()){
				p.ronda();
				// Signed in before the first question, a share finds no capture yet and the round goes on.
				p.correr("tap BannerFace", "wait 1", "tap BannerFace", "wait 1");
				p.pregunta();
				Assert.True(GameManager.jugando);
				string salida = p.correr("tap BannerFace", "wait 0.6", "look");
				Assert.Contains("refused", salida);
				Assert.Contains("Alerta \"Se ha producido un error / al intentar publicar en Facebook / sin conexion\"", salida);
				Assert.Null(GameObject.Find("BannerFace"));
				p.responder(true);
				Assert.Equal(1, GameManager.respuestasCorrectas);
			}
		} finally {
			FB.ErrorDePublicacion = null;
		}
	}
}
