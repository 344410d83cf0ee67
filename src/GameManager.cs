/*
 * Holds the game's shared static state: settings flags, score, coins, help counters, the current
 * question and category, UI locks and the ad banner. Awake resets the per-session values and loads
 * score, coins and help counters from PlayerPrefs. guardarPuntaje writes score and coins back.
 * Other scripts read and write these fields directly.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	public const int DURACION_CARTEL = 2;
	public const int PREGUNTAS_POR_RONDA = 20;
	public const int CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS = 300;
	public const int PORCENTAJE_REQUERIDO = 70;
	public const int MONEDAS_POR_PREGUNTA = 10;

	public const string NOMBRE_JUEGO = "Adivina la Pelicula";


	/// <summary>
	/// Settings flags use 1 for on; ReproducirSonido and ReproducirMusica compare them with 1.
	/// </summary>
	public static int vibracion;
	public static int musica;
	public static int sonidos;


	public static int puntaje;	
	public static int monedas;	

	public static int numeroPregunta;
	public static int tiempoRespuesta;		
	public static int respuestasCorrectas;

	public static int ayudaPista;		
	public static int ayuda50;	
	public static int ayudaComodin;

	public static int indiceCategoria;
	public static string categoriaActual;
	public static string nombreCategoriaActual;
	public static string preguntaActual;	
	public static string[] opciones = new string[4];		
	public static string respuestaCorrecta;
	public static string pista;
	public static string urlWebServer;

	public static string puntajePregunta;

	public static string imagenPregunta;

	public static string urlAndroidStore;

	public static string nombreJuego;

	public static bool logueado;



	public static bool start = false;
	public static bool jugando = false;
	public static bool clickHabilitado;
	/// <summary>
	/// ControladorSettings sets this when it opens a popup and opens nothing while it is true;
	/// ControladorStore clears it on close.
	/// </summary>
	public static bool popup;

	public static GoogleMobileAds.Api.BannerView bannerView;

	void Awake () {

		nombreJuego = "\"Adivina la Pelicula\"";

		urlWebServer = "http://www.trivia-backend.example/apps/triviacine/";
		urlAndroidStore = "market://details?id=com.zalroVan.AdivinaLaPelicula";

		start = false;

		categoriaActual = string.Empty;
		numeroPregunta = 0;		

		respuestasCorrectas = 0;

		// Score is clamped to 0..1000000 on load and on save, while coins are not clamped.
		puntaje = Mathf.Clamp(PlayerPrefs.GetInt("puntaje"), 0, 1000000);
		monedas = PlayerPrefs.GetInt("monedas");
		ayudaPista = PlayerPrefs.GetInt("ayuda_pista");
		ayuda50 = PlayerPrefs.GetInt("ayuda_50");
		ayudaComodin = PlayerPrefs.GetInt("ayuda_comodin");

		logueado = false;

		clickHabilitado = true;

	}

	void Start () {

		jugando = false;
	
	}



	public static void guardarPuntaje () {
		
		PlayerPrefs.SetInt("puntaje", Mathf.Clamp(puntaje, 0, 1000000));
		PlayerPrefs.SetInt("monedas", monedas);
		
	}
	
	public static void crearBanner () {
	
		// Each call creates a new bottom smart banner and requests an ad. destruirBanner needs a
		// prior call, because bannerView is otherwise null.
		bannerView = new GoogleMobileAds.Api.BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
		
		GoogleMobileAds.Api.AdRequest request = new GoogleMobileAds.Api.AdRequest.Builder()
				.Build();
		
		bannerView.LoadAd(request);
		
	}
	
	public static void destruirBanner () {
	
		bannerView.Destroy();

	}


	public static void checkFontSize () {
		GUIText[] texts = GameObject.FindObjectsOfType<GUIText>();
		
		foreach(GUIText t in texts){
			// Integer math scales from the current size against an 800-pixel width: a width of 480
			// and size 20 give 9600/800 = 12.
			t.fontSize = (Screen.width * t.fontSize) / 800;
		}
	}

}
