/*
 * Drives the game without a device or renderer. The constructor registers two scene builders with
 * Motor, sets GameManager's server address whenever Main loads, and loads Solvenix. After that,
 * ejecutar takes one text command at a time and turns it into Motor frames: an empty frame, a
 * frame with Escape held, or a run of frames carrying a touch on an object found by its name or
 * its shown text. The scene builders put objects together from the small piece helpers, fill the
 * controllers' public fields with them, and register the prefab templates with Motor by name.
 * Every lookup, tap and listing reads Motor.Activos and Camera.main as they stand at that moment.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays Unity's part: builds the Solvenix and Main scenes and the prefabs in code, with named blank
/// sprites, clips and sounds, and turns the commands tap, drag, back, wait and look into frames.
/// </summary>
public class Anfitrion {

	/// <summary>
	/// One empty touch array, passed to every frame that carries no touch.
	/// </summary>
	static readonly Touch[] sinToques = new Touch[0];

	public Anfitrion (string urlServidor) {
		Motor.Reiniciar();
		Motor.RegistrarEscena("Solvenix", escenaSolvenix);
		Motor.RegistrarEscena("Main", escenaMain);
		// The handler runs on every scene load but acts only for Main, so the server address is
		// set again each time Main is loaded.
		Motor.EscenaCargada += (escena) => {
			if(escena == "Main"){
				GameManager.urlWebServer = urlServidor;
			}
		};
		// Loading Solvenix runs escenaSolvenix; its splash clip sends iniciar to the logo once 1.5
		// seconds of frames have passed.
		Motor.CargarEscena("Solvenix");
	}

	public void ejecutar (string linea) {
		// The line splits at its first space only, so the rest keeps its inner spaces: "tap Boton
		// Jugar" gives the command tap and the target "Boton Jugar". A blank line trims to "" and
		// matches the empty case.
		string[] partes = linea.Trim().Split(new[] { ' ' }, 2);
		string resto = partes.Length > 1 ? partes[1] : string.Empty;
		switch(partes[0]){
			case "tap":
				tocar(resto, 0);
				break;
			case "drag":
				// The drag distance is the last word and everything before it is the target: "drag
				// Contenedor -2.5" gives Contenedor and dy -2.5. With no space, i is -1, so the
				// target is empty and the whole rest is read as the number.
				int i = resto.LastIndexOf(' ');
				tocar(resto.Substring(0, Math.Max(i, 0)), float.Parse(resto.Substring(i + 1), CultureInfo.InvariantCulture));
				break;
			case "back":
				// A single frame with no touch and Escape held, which screens such as
				// ControladorApps read through Input.GetKey as back.
				Motor.Cuadro(sinToques, KeyCode.Escape);
				break;
			case "wait":
				// The invariant culture makes "0.5" parse the same whatever the machine's locale.
				esperar(float.Parse(resto, CultureInfo.InvariantCulture));
				break;
			case "look":
				mirar();
				break;
			case "":
				break;
			default:
				// An unknown command is printed and skipped, and reading goes on with the next
				// line.
				Console.WriteLine("unknown command: " + linea);
				break;
		}
	}

	void esperar (float segundos) {
		float fin = Time.time + segundos;
		// The 0.001 margin stops a spare frame from running when float rounding leaves Time.time a
		// hair under fin. Motor.salir ends the wait early once the game quits.
		while(Time.time < fin - 0.001f && !Motor.salir){
			Motor.Cuadro(sinToques);
		}
	}

	// A touch begins on the object, moves dy world units up in five frames when dy is not zero, and ends.
	void tocar (string que, float dy) {
		// LastOrDefault takes the newest match in Motor.Activos order, which is also the collider
		// Physics2D.Raycast reports where several overlap.
		GameObject o = Motor.Activos().LastOrDefault(g => g.name == que || texto(g) == que);
		// Climbs to the nearest ancestor that has a collider, so tapping a label such as a block's
		// Nombre child taps the block itself.
		while(o != null && o.GetComponent<Collider2D>() == null){
			o = o.transform.parent == null ? null : o.transform.parent.gameObject;
		}
		// When nothing matches or there is no camera, no frame is spent.
		if(o == null || Camera.main == null){
			Console.WriteLine("nothing to tap: " + que);
			return;
		}
		Vector2 p = Camera.main.WorldToScreenPoint(o.transform.position);
		Motor.Cuadro(new[] { new Touch { position = p, phase = TouchPhase.Began } });
		for(int i = 0; dy != 0 && i < 5; i++){
			// Each of the five steps moves dy/5 world units, turned into pixels because the screen
			// spans 2 * orthographicSize units over Screen.height. With size 5 and a 1280 pixel
			// screen, dy 2.5 moves 0.5 units, or 64 pixels, per step.
			p.y += dy / 5 * Screen.height / (2 * Camera.main.orthographicSize);
			Motor.Cuadro(new[] { new Touch { position = p, phase = TouchPhase.Moved } });
		}
		// With dy 0 the loop never runs, so a tap is two frames, Began and Ended, at the same
		// point.
		Motor.Cuadro(new[] { new Touch { position = p, phase = TouchPhase.Ended } });
	}

	/// <summary>
	/// A GUIText wins over a TextMesh. An object with neither gives null, so it can still be
	/// matched by its name.
	/// </summary>
	static string texto (GameObject g) {
		GUIText t = g.GetComponent<GUIText>();
		TextMesh m = g.GetComponent<TextMesh>();
		return t ? t.text : m ? m.text : null;
	}

	void mirar () {
		// The modules are built at x -10, 0, 10 and 20, so comparing the camera's x with these
		// shows which one is in view.
		if(Camera.main != null){
			Console.WriteLine("camera x=" + Camera.main.transform.position.x.ToString(CultureInfo.InvariantCulture));
		}
		foreach(GameObject g in Motor.Activos()){
			string t = texto(g);
			SpriteRenderer s = g.GetComponent<SpriteRenderer>();
			bool tocable = g.GetComponent<Collider2D>() != null;
			// Only objects that show text, carry a sprite or can be tapped are listed. Plain
			// containers are skipped.
			if(!string.IsNullOrEmpty(t) || (s && s.sprite) || tocable){
				// Newlines become " / " so each object stays on one output line. A sprite with no
				// name prints as picture, and tap positions are world coordinates rounded to two
				// decimals.
				Console.WriteLine("  " + g.name + (string.IsNullOrEmpty(t) ? "" : " \"" + t.Replace("\n", " / ") + "\"")
					+ (s && s.sprite ? " [" + (s.sprite.name ?? "picture") + "]" : "") + (tocable ? " (tap at " + g.transform.position.x.ToString("0.##", CultureInfo.InvariantCulture) + ", " + g.transform.position.y.ToString("0.##", CultureInfo.InvariantCulture) + ")" : ""));
			}
		}
	}

	/* ----- piezas ----- */

	static GameObject objeto (string nombre, GameObject padre, float x, float y) {
		GameObject g = new GameObject(nombre);
		if(padre != null){
			// The parent is set before localPosition, so x and y are relative to padre.
			g.transform.parent = padre.transform;
		}
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static Sprite imagen (string nombre, float ancho = 1, float alto = 1) {
		// The blank texture has 100 pixels per world unit: a 7.2 by 12.8 sprite is 720 by 1280
		// pixels.
		Sprite s = Sprite.Create(new Texture2D((int) (ancho * 100), (int) (alto * 100)), new Rect(0, 0, ancho * 100, alto * 100), Vector2.zero, 100);
		// The sprite takes nombre so that look can print it.
		s.name = nombre;
		return s;
	}

	static AudioClip sonido (string nombre) {
		// The clip carries no sound. Its name is what AudioSource prints when it plays.
		return new AudioClip { name = nombre };
	}

	static GameObject figura (string nombre, GameObject padre, float x, float y, float ancho = 1, float alto = 1) {
		GameObject g = objeto(nombre, padre, x, y);
		g.AddComponent<SpriteRenderer>().sprite = imagen(nombre, ancho, alto);
		return g;
	}

	static Animation clips (GameObject g, string porDefecto, float duracion = 0.5f, string evento = null) {
		Animation a = g.AddComponent<Animation>();
		a.clip = porDefecto;
		// The default clip gets the given length and, optionally, a message sent to the object
		// each time a play of it ends.
		a[porDefecto].length = duracion;
		a[porDefecto].evento = evento;
		return a;
	}

	static GameObject boton (string nombre, GameObject padre, float x, float y, float ancho = 1.5f, float alto = 0.8f, string tag = "Untagged") {
		GameObject g = figura(nombre, padre, x, y, ancho, alto);
		g.tag = tag;
		// The collider box matches the sprite's size. The boton clip of 0.5 seconds is what
		// handlers such as ControladorStats play and wait out before acting.
		g.AddComponent<Collider2D>().size = new Vector2(ancho, alto);
		clips(g, "boton");
		return g;
	}

	static GameObject texto (string nombre, GameObject padre, float x, float y, string t = "") {
		GameObject g = objeto(nombre, padre, x, y);
		GUIText gt = g.AddComponent<GUIText>();
		gt.text = t;
		gt.fontSize = 20;
		return g;
	}

	static GameObject malla (string nombre, GameObject padre, float x, float y, string t = "") {
		GameObject g = objeto(nombre, padre, x, y);
		g.AddComponent<TextMesh>().text = t;
		g.AddComponent<Renderer>();
		return g;
	}

	static GameObject camara () {
		GameObject c = objeto("Main Camera", null, 0, 0);
		// Camera.main finds the camera by this tag.
		c.tag = "MainCamera";
		c.AddComponent<Camera>();
		return c;
	}

	/* ----- escenas ----- */

	void escenaSolvenix () {
		camara();
		GameObject logo = figura("Solvenix", null, 0, 0, 4, 2);
		logo.AddComponent<Solvenix>();
		// The splash starts by itself and sends iniciar when its 1.5 seconds run out.
		clips(logo, "splash", 1.5f, "iniciar").playAutomatically = true;
	}

	void escenaMain () {
		GameObject c = camara();
		ControladorCamara cc = c.AddComponent<ControladorCamara>();
		RecuperarDatos rd = c.AddComponent<RecuperarDatos>();
		ControladorBonus cb = c.AddComponent<ControladorBonus>();
		// The backgrounds are children of the camera, so they move along with it.
		cc.fondo = figura("fondo", c, 0, 0, 7.2f, 12.8f);
		figura("fondo-z", c, 0, 0, 7.2f, 12.8f);
		cc.fondoJugar = figura("fondoJuego", c, 0, 0, 7.2f, 12.8f);
		cc.negro = new Color(0, 0, 0);
		cc.blanco = Color.white;

		new GameObject("GameManager").AddComponent<GameManager>();
		new GameObject("PluginController").AddComponent<PluginController>();

		GameObject musica = new GameObject("Musica");
		AudioSource fuente = musica.AddComponent<AudioSource>();
		fuente.clip = sonido("musicaPresentacion");
		ReproducirMusica rm = musica.AddComponent<ReproducirMusica>();
		rm.musicaPresentacion = fuente.clip;
		rm.musicaJuego = new[] { sonido("musicaJuego1"), sonido("musicaJuego2") };

		// Chained assignment hands the same module object to both controllers.
		cc.moduloApps = rd.moduloApps = moduloApps();
		cc.moduloPresentacion = moduloPresentacion(musica);
		cc.moduloCategorias = rd.moduloCategorias = moduloCategorias();
		cc.moduloJuego = cb.moduloJuego = moduloJuego(musica);
		// The bonus appears at the x of the game module, which moduloJuego builds at 20.
		cb.posicionBonus = new Vector3(20, 1, 0);

		prefabs();
	}

	GameObject moduloApps () {
		GameObject m = objeto("Apps", null, -10, 0);
		m.AddComponent<ControladorApps>();
		malla("Titulo", m, 0, 4.5f, "Mas juegos");
		return m;
	}

	GameObject moduloPresentacion (GameObject musica) {
		GameObject m = objeto("Presentacion", null, 0, 0);
		ControladorPresentacion cp = m.AddComponent<ControladorPresentacion>();
		// When the intro clip ends, it sends pedirLogueo to the module.
		clips(m, "intro", 1, "pedirLogueo");
		cp.sonidoGenerico = sonido("sonidoBoton");
		cp.musica = musica;
		boton("BotonJugar", m, 0, 1.5f, 3, 1);
		boton("BotonMasJuegos", m, 0, 0, 3, 1);
		boton("BotonCerrarJuego", m, 0, -1.5f, 3, 1);

		cp.botonLogin = boton("BotonLogin", m, -2.5f, -3.5f);
		ControladorLogin cl = cp.botonLogin.AddComponent<ControladorLogin>();
		cl.spriteLogin = imagen("login");
		cl.spriteLogout = imagen("logout");
		cl.moduloPresentacion = m;
		cl.textoEstado = texto("TextoEstado", m, -2.5f, -4.3f);

		ControladorBotoneraGP gp = m.AddComponent<ControladorBotoneraGP>();
		gp.moduloPresentacion = m;
		gp.sonido = sonido("sonidoBoton");
		boton("BotonRate", m, -0.6f, -3.5f);
		boton("BotonLogros", m, 1.1f, -3.5f);
		boton("BotonRanking", m, 2.8f, -3.5f);

		// The same music, sound and vibration toggles are built here at y 4 and in the Pausa popup
		// at y 1.
		botonera(m, 4);
		return m;
	}

	static void botonera (GameObject m, float y) {
		ControladorBotonera b = m.AddComponent<ControladorBotonera>();
		b.sonidoBoton = sonido("sonidoBoton");
		b.bm = boton("botonMusicaOn", m, -1.5f, y, 1, 1);
		b.bs = boton("botonSonidosOn", m, 0, y, 1, 1);
		b.bv = boton("botonVibracionOn", m, 1.5f, y, 1, 1);
		b.botonMusicaOn = imagen("musicaOn");
		b.botonMusicaOff = imagen("musicaOff");
		b.botonSonidosOn = imagen("sonidosOn");
		b.botonSonidosOff = imagen("sonidosOff");
		b.botonVibracionOn = imagen("vibracionOn");
		b.botonVibracionOff = imagen("vibracionOff");
	}

	GameObject moduloCategorias () {
		GameObject m = objeto("Categorias", null, 10, 0);
		ControladorCategorias cc = m.AddComponent<ControladorCategorias>();
		figura("CargandoCategorias", m, 0, 0);
		texto("tituloPresentacion", m, 0, 4.6f);
		cc.contenedorMovible = objeto("Contenedor", m, 0, 4);
		cc.referenciaBottom = objeto("ReferenciaBottom", m, 0, -1);
		cc.sonido = sonido("sonidoCategoria");
		cc.extras = new[] { imagen("extraAprobada"), imagen("extraPendiente") };
		cc.coloresPorcentaje = new[] { new Color(0, 1, 0), new Color(1, 0, 0) };
		return m;
	}

	GameObject moduloJuego (GameObject musica) {
		GameObject m = objeto("Juego", null, 20, 0);
		ControladorJuego cj = m.AddComponent<ControladorJuego>();
		m.AddComponent<ControladorSettings>();
		clips(m, "mostrarGUIJuego");

		GameObject cartel = figura("Cartel", m, 0, 0, 6, 3);
		cartel.AddComponent<Animation>();
		figura("Mensaje", cartel, 0, 0).AddComponent<Animation>();
		boton("BannerStore", m, -2, 4.3f, 3, 1, "BannerStore");
		texto("TextoPregunta", m, 0, 3);
		objeto("Contenido", m, 0, 0);

		GameObject ayudas = objeto("Ayudas", m, 0, -4.3f);
		ControladorBloquesAyuda cba = ayudas.AddComponent<ControladorBloquesAyuda>();
		cba.sonidoAyuda = sonido("sonidoAyuda");
		cba.sonidoError = sonido("sonidoError");
		// The tipo strings must match the cases in BloqueAyuda.cantidad. Any other string counts 0
		// and leaves the tile disabled.
		ayuda(ayudas, "AyudaPista", "Pistas", -2);
		ayuda(ayudas, "Ayuda50", "50/50", 0);
		ayuda(ayudas, "AyudaComodin", "Comodin", 2);
		GameObject pista = figura("BloqueTextoPista", m, 0, -3, 6, 1);
		pista.AddComponent<Animation>();
		texto("TextoPista", pista, 0, 0);

		cj.header = objeto("Header", m, 0, 4.8f);
		ControladorHeader ch = cj.header.AddComponent<ControladorHeader>();
		ch.puntaje = texto("Puntaje", cj.header, -2, 0);
		ch.preguntasRealizadas = texto("Preguntas", cj.header, 0, 0);
		ch.contador = texto("Contador", cj.header, 2, 0);

		cj.cartelAccion = boton("CartelAccion", m, 0, 0, 5, 3, "CartelAccion");
		cj.img = figura("Img", m, 0, 1.8f, 4, 2.5f);
		cj.img.AddComponent<Animation>();
		cj.cargandoImg = figura("CargandoImg", m, 0, 1.8f);
		cj.botonSettings = boton("BotonSettings", m, 2.5f, 4.3f);
		cj.puntajeGanadoCartel = malla("PuntajeGanado", m, 2, 2);
		cj.pts = malla("pts", m, 2.6f, 2, "pts");
		cj.musica = musica;
		cj.sonidoError = sonido("sonidoError");
		cj.sonidoCorrecto = sonido("sonidoCorrecto");
		cj.sonidoBoton = sonido("sonidoBoton");
		cj.sonidoRespuestas = sonido("sonidoRespuestas");
		cj.cartelCorrecto = imagen("cartelCorrecto");
		cj.cartelIncorrecto = imagen("cartelIncorrecto");
		cj.cartelTiempo = imagen("cartelTiempo");
		cj.colores = new[] { new Color(0, 1, 0), new Color(1, 0, 0) };
		cj.spriteCartelAccion = new[] { imagen("cartelComenzar"), imagen("cartelSiguiente") };
		cj.posicionTextoPregunta = new[] { 0.7f, 0.55f };
		cj.bannersFace = new[] { imagen("bannerFaceCompartir"), imagen("bannerFaceIngresar") };
		boton("BannerFace", m, -2.5f, 3.2f, 2, 0.8f, "BannerFace");
		figura("CargandoFace", m, -2.5f, 3.2f, 0.5f, 0.5f);
		boton("LogoutFace", m, -0.8f, 3.2f, 1, 0.8f, "LogoutFace");
		return m;
	}

	static void ayuda (GameObject ayudas, string nombre, string tipo, float x) {
		GameObject b = boton(nombre, ayudas, x, 0, 1.5f, 1, "BloqueAyuda");
		b.AddComponent<BloqueAyuda>().tipoAyuda = tipo;
		clips(figura("fondoAyuda", b, 0, 0), "ayuda");
		// BloqueAyuda.actualizarNumero finds this child by the name Numero.
		malla("Numero", b, 0.5f, -0.4f);
	}

	/* ----- prefabs ----- */

	void prefabs () {
		GameObject bc = boton("BloqueCategoria", null, 0, 0, 6, 3.9f, "BloqueCategoria");
		clips(bc, "bloqueCategoria");
		malla("Nombre", bc, 0, 1);
		malla("porcentajeCategoria", bc, 2, -1);
		GameObject blanco = figura("fondoBlancoStats", bc, -0.5f, -1, 4, 0.3f);
		// A 1-unit bar with an x scale of 4 is as wide as the 4-unit white bar it sits in.
		figura("fondoVariableStats", blanco, 0, 0, 1, 0.3f).transform.localScale = new Vector3(4, 1, 1);
		figura("Extra", bc, 2.5f, 1);
		// The padlock is built inactive, so look and tap skip it until it is activated.
		figura("Candado", bc, 0, 0).SetActive(false);
		Motor.RegistrarPrefab(bc);

		GameObject br = boton("BloqueRespuesta", null, 0, 0, 5, 0.6f, "BloqueRespuesta");
		clips(br, "bloqueRespuesta");
		figura("fondoVariable", br, 0, 0, 5, 0.6f).AddComponent<Animation>();
		figura("fondoBlanco", br, 0, 0, 5, 0.6f);
		texto("Opcion", br, 0, 0);
		Motor.RegistrarPrefab(br);

		GameObject store = objeto("Store", null, 20, 0);
		ControladorStore cs = store.AddComponent<ControladorStore>();
		cs.sonidoMonedas = sonido("sonidoMonedas");
		cs.sonidoError = sonido("sonidoError");
		clips(store, "abrirStore");
		malla("saldoDisponible", store, 0, 3);
		malla("mensaje", store, 0, -3.5f);
		// The description of this first offer reads "3 Pistas: 30 monedas".
		oferta(store, "BotonCanjearPistas", "Pistas", 3, 30, 1.5f);
		oferta(store, "BotonCanjear50", "50/50", 2, 40, 0);
		oferta(store, "BotonCanjearComodin", "Comodin", 1, 50, -1.5f);
		boton("CerrarStore", store, 2.8f, 4, 1, 1, "CerrarStore");
		Motor.RegistrarPrefab(store);

		Motor.RegistrarPrefab(popup("PopupSalir", "PopupSalir", "¿Deseas salir?"));
		// Both popups get ControladorPopupSalir. Pausa only adds the toggle row.
		GameObject pausa = popup("Pausa", "PopupSettings", "Opciones");
		botonera(pausa, 1);
		Motor.RegistrarPrefab(pausa);

		GameObject stats = objeto("Stats", null, 20, 0);
		stats.AddComponent<ControladorStats>().sonidoGenerico = sonido("sonidoBoton");
		malla("Resultado", stats, 0, 1);
		boton("CerrarStats", stats, 0, -2, 2, 1);
		Motor.RegistrarPrefab(stats);

		GameObject fondoNegro = figura("fondoNegro", null, 20, 0);
		fondoNegro.AddComponent<FondoNegro>();
		// The fade sends destruir to the object after 0.5 seconds.
		clips(fondoNegro, "fondoNegro", 0.5f, "destruir");
		Motor.RegistrarPrefab(fondoNegro);

		GameObject error = objeto("Error", null, 0, 0);
		error.AddComponent<ErrorHandler>().sonidoGenerico = sonido("sonidoBoton");
		clips(error, "popupError");
		malla("Texto", error, 0, 1, "Error de conexion");
		boton("CerrarError", error, 0, -1, 2, 1, "CerrarError");
		Motor.RegistrarPrefab(error);

		GameObject bonus = figura("Bonus", null, 0, 0, 3, 2);
		bonus.AddComponent<BonusHandler>();
		Motor.RegistrarPrefab(bonus);
		GameObject bonusMega = figura("BonusMega", null, 0, 0, 3, 2);
		bonusMega.AddComponent<BonusHandler>();
		Motor.RegistrarPrefab(bonusMega);

		// ControladorApps spaces these blocks by their sprite height plus 0.1: 1.5 + 0.1 = 1.6, so
		// the blocks sit at y 3, 1.4, -0.2 and so on.
		GameObject app = boton("BloqueApp", null, 0, 0, 6, 1.5f);
		figura("Thumb", app, -2.2f, 0, 1.2f, 1.2f);
		malla("Nombre", app, 0.5f, 0);
		Motor.RegistrarPrefab(app);

		// Alerta.mostrarAlerta writes the message into this TextMesh.
		GameObject alerta = malla("Alerta", null, 20, 2);
		alerta.AddComponent<Alerta>();
		Motor.RegistrarPrefab(alerta);
	}

	static void oferta (GameObject store, string nombreBoton, string tipo, int cantidad, int precio, float y) {
		GameObject o = objeto("BloqueStore", store, -1, y);
		o.tag = "BloqueStore";
		BloqueStore bs = o.AddComponent<BloqueStore>();
		bs.tipo = tipo;
		bs.cantidad = cantidad;
		bs.precio = precio;
		malla("Descripcion", o, 0, 0, cantidad + " " + tipo + ": " + precio + " monedas");
		// The redeem button is a child at x 3, to the right of its description.
		boton(nombreBoton, o, 3, 0, 1.5f, 0.8f, "BotonCanjear");
	}

	static GameObject popup (string nombre, string tag, string titulo) {
		GameObject p = objeto(nombre, null, 20, 0);
		p.tag = tag;
		p.AddComponent<ControladorPopupSalir>();
		clips(p, "popupSalir");
		malla("Titulo", p, 0, 2.5f, titulo);
		boton("botonContinuar", p, -1.2f, -1.5f);
		boton("botonSalir", p, 1.2f, -1.5f);
		return p;
	}
}
