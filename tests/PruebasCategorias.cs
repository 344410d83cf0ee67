/*
 * Tests of the category list that opens from the title screen: what it shows, how taps and drags
 * on it behave, how failed downloads are reported, and when the stored question history is
 * cleared. Each test opens a Partida in a using block, feeds it text commands through correr, and
 * checks the returned text, objects in the scene, the camera's x position and GameManager's static
 * fields. Two tests keep only the URL of a ServidorJuego disposed at once, so requests to it fail,
 * or so a local HttpListener can answer on it instead.
 */
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class PruebasCategorias {

	/// <summary>
	/// World y position of the object named "Contenedor"; the drag test compares it with expected
	/// values to 3 decimal places.
	/// </summary>
	static float contenedor () {
		return GameObject.Find("Contenedor").transform.position.y;
	}

	// A server whose one question and one app name a picture that it does not have.
	static HttpListener servidorSinImagenes (string url) {
		HttpListener s = new HttpListener();
		s.Prefixes.Add(url);
		s.Start();
		// The loop runs on a pool thread; once the listener is stopped or disposed at the end of
		// the test, GetContext throws and the catch ends the loop.
		Task.Run(() => {
			while(s.IsListening){
				HttpListenerContext c;
				try { c = s.GetContext(); } catch(Exception) { return; }
				string ruta = c.Request.Url.AbsolutePath;
				// Routes only on the end of the path, so any other request gets a 404 with an
				// empty body; both the question and the app name an image that is never served.
				string cuerpo = ruta.EndsWith("categorias") ? "{\"categorias\":[{\"id\":1,\"nombre\":\"Clasicos\",\"puntaje_preguntas\":20}]}"
					: ruta.EndsWith("preguntas") ? "{\"preguntas\":[{\"img\":\"falta.png\"}],\"borrar\":false}"
					: ruta.EndsWith("apps") ? "{\"apps\":[{\"nombre\":\"App\",\"url\":\"\",\"img\":\"falta.png\"}]}" : null;
				c.Response.StatusCode = cuerpo == null ? 404 : 200;
				if(cuerpo != null) c.Response.OutputStream.Write(Encoding.UTF8.GetBytes(cuerpo));
				c.Response.Close();
			}
		});
		return s;
	}

	[Fact]
	public void laListaMuestraCadaCategoriaYUnToqueComienzaLaRonda () {
		using(Partida p = new Partida()){
			p.titulo();
			// Before any round is played, the list must show each category with 0% progress.
			string lista = p.correr("tap BotonJugar", "wait 3", "look");
			Assert.Contains("Nombre \"Clasicos\"", lista);
			Assert.Contains("Nombre \"Ciencia ficcion\"", lista);
			Assert.Contains("porcentajeCategoria \"0%\"", lista);
			p.correr("back", "wait 1");
			// Camera x tells the screens apart here: 0 is the title, 10 the list, 20 a round.
			Assert.Equal(0, Camera.main.transform.position.x);
			p.correr("tap BotonJugar", "wait 3", "tap Animadas", "wait 4");
			Assert.Equal(20, Camera.main.transform.position.x);
			Assert.Equal("2", GameManager.categoriaActual);
			Assert.Equal("10", GameManager.puntajePregunta);
			Assert.Equal(20, Camera.main.GetComponent<RecuperarDatos>().preguntas.Count);
			Assert.Contains("CartelAccion [cartelComenzar]", p.correr("look"));
		}
	}

	[Fact]
	public void arrastrarNoAbreLaCategoriaYElImpulsoQuedaEntreLosLimites () {
		using(Partida p = new Partida()){
			p.titulo();
			p.correr("tap BotonJugar", "wait 3");
			// Dragging on a category name moves the container instead of opening the category: it
			// goes from 4 to 5, later to 11, back down by 4 to 7, and after 3 seconds it settles
			// at 4 while the list stays open with no category chosen.
			Assert.Equal(4, contenedor(), 3);
			p.correr("drag Clasicos 1");
			Assert.Equal(5, contenedor(), 3);
			p.correr("wait 3", "drag Ciencia ficcion 5", "wait 3");
			Assert.Equal(11, contenedor(), 3);
			p.correr("drag Ciencia ficcion -4");
			Assert.Equal(7, contenedor(), 3);
			p.correr("wait 3");
			Assert.Equal(4, contenedor(), 3);
			Assert.Equal(10, Camera.main.transform.position.x);
			Assert.Equal(string.Empty, GameManager.categoriaActual);
		}
	}

	[Fact]
	public void unaDescargaFallidaMuestraElErrorYCerrarloVuelveAlTitulo () {
		// Only the URL is kept; the server is disposed before the game starts, so tapping play
		// meets a failed download.
		string url;
		using(ServidorJuego cerrado = new ServidorJuego()){
			url = cerrado.url;
		}
		using(Partida p = new Partida(url)){
			p.titulo();
			Assert.Contains("Texto \"Error de conexion\"", p.correr("tap BotonJugar", "wait 3", "look"));
			p.correr("tap CerrarError", "wait 2");
			Assert.Null(GameObject.Find("Error"));
			Assert.Equal(0, Camera.main.transform.position.x);
		}
	}

	[Fact]
	public void unaImagenFallidaAlFinalDeLaListaTambienMuestraElError () {
		string url;
		using(ServidorJuego libre = new ServidorJuego()){
			url = libre.url;
		}
		using(HttpListener servidor = servidorSinImagenes(url))
		using(Partida p = new Partida(url)){
			p.titulo();
			// Categories and questions load, yet the missing image still raises the error, and the
			// camera stays on the list at x 10.
			Assert.Contains("Texto \"Error de conexion\"", p.correr("tap BotonJugar", "wait 3", "tap Clasicos", "wait 4", "look"));
			Assert.Equal(10, Camera.main.transform.position.x);
			// The app list also names the missing image, so opening More Games shows the error
			// again and builds no BloqueApp.
			p.correr("tap CerrarError", "wait 2", "tap BotonMasJuegos", "wait 3");
			Assert.NotNull(GameObject.Find("Error"));
			Assert.Null(GameObject.Find("BloqueApp"));
		}
	}

	[Fact]
	public void elHistorialDePreguntasSeBorraPasadasTrescientasYCuandoElServidorLoPide () {
		using(Partida p = new Partida()){
			// Ids 1000 to 1300 make 301 entries, more than 300, so starting the round must leave
			// the key empty; after one question it holds a single id from 100 to 129.
			PlayerPrefs.SetString("preguntas_1", string.Join(";", Enumerable.Range(1000, 301)));
			p.ronda();
			Assert.Equal(string.Empty, PlayerPrefs.GetString("preguntas_1"));
			p.pregunta();
			string primera = PlayerPrefs.GetString("preguntas_1");
			Assert.Matches("^1[0-2][0-9]$", primera);
			// Ids 101 to 120 stored here; entering Clasicos again must also leave the key empty.
			string todas = string.Join(";", Enumerable.Range(101, 20));
			PlayerPrefs.SetString("preguntas_1", todas);
			p.correr("back", "wait 1", "tap botonSalir", "wait 2", "tap BotonJugar", "wait 3", "tap Clasicos", "wait 4");
			Assert.Equal(string.Empty, PlayerPrefs.GetString("preguntas_1"));
		}
	}
}
