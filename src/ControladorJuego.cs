/*
 * Runs one round of the quiz. An action sign starts each question, which is read from the list
 * held by RecuperarDatos on the main camera. The question text, an optional image and four
 * shuffled answer blocks then appear, and a tap or a time-out scores the answer and shows a result
 * sign, after which either the action sign returns or, once GameManager.PREGUNTAS_POR_RONDA
 * questions are used, the stats screen opens. Each step is a coroutine that waits for the length
 * of the clip it plays before starting the next, while the botonApretado flag and GameManager
 * statics carry the shared state. After the answers appear, the screen is captured, and the
 * Facebook banner can post that capture, asking the player to log in first if needed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;

public class ControladorJuego : MonoBehaviour {

	public AudioClip sonidoError;
	public AudioClip sonidoCorrecto;
	public AudioClip sonidoBoton;
	public AudioClip sonidoRespuestas;
	public Sprite cartelCorrecto;
	public Sprite cartelIncorrecto;
	public Sprite cartelTiempo;
	public GameObject cartelAccion;
	public GameObject img;
	public GameObject cargandoImg;
	public GameObject botonSettings;
	public GameObject puntajeGanadoCartel;
	public GameObject pts;
	public GameObject header;
	public GameObject musica;
	
	/// <summary>
	/// Set while a tap's coroutine chain runs so other taps are ignored, and cleared by the step
	/// that ends the chain; for example, boton sets it and cerrarPregunta clears it after the
	/// result sign.
	/// </summary>
	bool botonApretado;
	/// <summary>
	/// Result of the last answer, written by respuestaCorrecta, tiempoCompleto or setRc and read by
	/// mostrarCartel to pick the sign colour and message.
	/// </summary>
	bool rc;
	/// <summary>
	/// True when the current question has an image; mostrarPregunta uses it to move the question
	/// text and shrink its font.
	/// </summary>
	bool tieneImg;
	GameObject cartel;
	GameObject bannerStore;
	GameObject bannerFace;
	GameObject cargandoFace;
	GameObject ayudas;
	GUIText textoPregunta;
	string[] ides;
	/// <summary>
	/// PNG bytes of the screen taken after the answers appear; while null, publicarCaptura posts
	/// nothing.
	/// </summary>
	byte[] capturaDePantalla;
	bool borrar;
	
	public Color[] colores = new Color[2];
	public Sprite[] spriteCartelAccion = new Sprite[2];
	public float[] posicionTextoPregunta = new float[2];
	public Vector3[] posicionTextoRespuestas = new Vector3[4];
	public Sprite[] bannersFace = new Sprite[2];
	/// <summary>
	/// The four answer blocks of the current question in shuffled order; reiniciarJuego destroys
	/// them and ocultarRespuestas clears their texts.
	/// </summary>
	GameObject[] bloquesRespuesta = new GameObject[4];

	/// <summary>
	/// Text of the last Facebook login outcome, also shown in an alert.
	/// </summary>
	public static string lastResponse = string.Empty;
	
	/// <summary>
	/// Set by SetInit once FB.Init finishes; until then determinarBannerFace leaves the banner
	/// sprite unchanged.
	/// </summary>
	public static bool isInit = false;
	
	
	void Awake(){
		cartel = GameObject.Find("Cartel");
		bannerStore = GameObject.Find("BannerStore");
		textoPregunta = GameObject.Find("TextoPregunta").guiText;
		// The question image stays hidden until cargarPregunta loads a question that has one.
		img.SetActive(false);
		ayudas = GameObject.Find("Ayudas");
		bannerFace = GameObject.Find("BannerFace");
		cargandoFace = GameObject.Find("CargandoFace");
	}
	
	
	static void SetInit(){
			isInit= true;
	}
	
	static void OnHideUnity(bool isGameShown){
	}
	
	/// <summary>
	/// Uses sprite 0 of bannersFace when logged in and sprite 1 otherwise, then hides the loading
	/// marker and re-enables taps whether or not Facebook is initialised.
	/// </summary>
	public void determinarBannerFace(){
		if(isInit==true){
			if(FB.IsLoggedIn){
				bannerFace.GetComponent<SpriteRenderer>().sprite = bannersFace[0];

			}
			else{
				bannerFace.GetComponent<SpriteRenderer>().sprite = bannersFace[1];

			}
		}
		cargandoFace.SetActive(false);
		botonApretado=false;
	}
	//FACEBOOK
	
	private IEnumerator TakeScreenshot()
    {
		// Waiting for the end of the frame lets ReadPixels read the fully rendered screen,
		// including the answer texts just set.
		yield return new WaitForEndOfFrame();
        var width = Screen.width;
    	var height = Screen.height;
        var tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Reads the whole screen into an RGB texture with no mipmaps, then encodes it to PNG for
        // upload.
        tex.ReadPixels( new Rect(0, 0, width, height), 0, 0);
        tex.Apply();

		capturaDePantalla = tex.EncodeToPNG();
    }
	
	/// <summary>
	/// If the player is not signed in, this only asks for a login. LoginCallback then refreshes the
	/// banner and re-enables taps. With no capture yet, nothing is posted and taps are re-enabled.
	/// </summary>
	private IEnumerator publicarCaptura() {
		if(!botonApretado){
			botonApretado=true;
			cargandoFace.SetActive(true);
			
			// Restarts the button press clip from its first frame and waits its full length before
			// acting.
			bannerFace.animation["boton"].speed = 1;
			bannerFace.animation["boton"].normalizedTime = 0;
			bannerFace.animation.Play("boton");
			
			yield return new WaitForSeconds(bannerFace.animation["boton"].length);
			
			if(FB.IsLoggedIn){
				if(capturaDePantalla != null){

					yield return new WaitForEndOfFrame();

			        WWWForm wwwForm = new WWWForm();
			    	// The PNG is sent as a multipart field named image, which the me/photos
			    	// endpoint takes as the photo.
			    	wwwForm.AddBinaryData("image", capturaDePantalla, "foto.png");


			        FB.API("me/photos", Facebook.HttpMethod.POST, Callback, wwwForm);
				}
				else{
					determinarBannerFace();
				}
	        }
	        else{
				// Asks for the email and publish_actions permissions; the post itself only happens
				// on a later tap, after login succeeds.
				FB.Login("email,publish_actions", LoginCallback);
	        }
		
			

		}

	}
	
	void LoginCallback(FBResult result){
        if (result.Error != null)
            lastResponse = "Error Response:\n" + result.Error;
        else if (!FB.IsLoggedIn)
        {
            lastResponse = "Login cancelled by Player";
        }
        else
        {
            lastResponse = "Login was successful!";
        }
		
		Alerta.mostrarAlerta(lastResponse);
		determinarBannerFace();
	}
	
	void Callback(FBResult result) {
		Texture2D texture = null;
        string message = string.Empty;
        // On an error, the loading marker and the banner are hidden and taps are re-enabled at
        // once; on success the same happens through desaparecerCartelFace after its exit clip.
        if (!string.IsNullOrEmpty(result.Error)) {
            Alerta.mostrarAlerta("Se ha producido un error\nal intentar publicar en Facebook\n"+result.Error);
            cargandoFace.SetActive(false);
			bannerFace.SetActive(false);
			botonApretado=false;
        }
        else if (!message.Contains("/picture")){
			Alerta.mostrarAlerta("Excelente!\nLa pregunta se ha publicado en Facebook!");
			StartCoroutine(desaparecerCartelFace());
        }
		else
        {
            texture = result.Texture;
			Alerta.mostrarAlerta("Excelente!\nLa pregunta se ha publicado en Facebook!");
			StartCoroutine(desaparecerCartelFace());
        }
    }
	
	private IEnumerator desaparecerCartelFace(){
		cargandoFace.SetActive(false);
		bannerFace.animation["cartelFacebook"].speed = 1;
		bannerFace.animation["cartelFacebook"].normalizedTime = 0;
		bannerFace.animation.Play("cartelFacebook");
		// Taps stay blocked until the exit clip has played out.
		yield return new WaitForSeconds(bannerFace.animation["cartelFacebook"].length);
		bannerFace.SetActive(false);
		botonApretado = false;
		
		
	}
	
	//FACEBOOK

	void OnEnable() {
		// Runs each time the game module is enabled, but only once GameManager.start is set; it
		// resets the score state, the question counter and the GUI, then shows the first action
		// sign.
		if(GameManager.start){
			GameManager.clickHabilitado = true;
			botonApretado = false;
			GameManager.jugando = false;
			GameManager.numeroPregunta = 0;
			reiniciarJuego();
			StartCoroutine(mostrarCartelAccion());
			musica.GetComponent<ReproducirMusica>().reproducirMusicaJugar();
		}
	}
	
	// Use this for initialization
	void Start () {
		GameManager.jugando = false;		
		FB.Init(SetInit, OnHideUnity, null);
		// Puts the score popup and the points text on the SuperGUI sorting layer at order 10.
		puntajeGanadoCartel.renderer.sortingLayerName = "SuperGUI";
		puntajeGanadoCartel.renderer.sortingOrder = 10;		
		pts.renderer.sortingLayerName = "SuperGUI";
		pts.renderer.sortingOrder = 10;
	}
	
	void reiniciarJuego(){
		// Clears the bonus streak and the correct-answer count for a new round.
		ControladorBonus.contador = 0;
		GameManager.respuestasCorrectas = 0;
		if(bloquesRespuesta!=null){
			foreach(GameObject br in bloquesRespuesta){
				Destroy(br);
			}
		}
		
		// A speed of -1000 plays the GUI clip backward at a very high rate, so it reverts with no
		// visible transition.
		animation["mostrarGUIJuego"].speed = -1000;
		animation.Play("mostrarGUIJuego");
		
		
		textoPregunta.text="";
	}
	
	void Update(){
		//BOTON ATRAS
		if(Input.GetKey(KeyCode.Escape) && GameManager.popup==false){
			mostrarPopupSalir();
		}
		
		//CLICKS
		if(Input.touchCount==1){
			
			Touch mitouch=Input.GetTouch(0);
			// A zero-length 2D ray at the touch point hits only the collider under the finger; a
			// touch acts only in its Began phase, while clickHabilitado is set and no other tap is
			// being handled.
			RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mitouch.position), Vector3.zero);
			
			if(hit2D.collider && GameManager.clickHabilitado==true){
				GameObject o = hit2D.collider.gameObject;
				if(mitouch.phase==TouchPhase.Began && botonApretado==false){
					switch(o.tag){
						case "BloqueRespuesta":
						// Answer taps count only while GameManager.jugando is set, which happens
						// after all four answers are shown; boton and tiempoCompleto clear it
						// again.
						if(GameManager.jugando==true)
							StartCoroutine(boton(o));
						break;
						
						case "CartelAccion":
						StartCoroutine(nuevaPregunta());
						break;
						
						case "BannerStore":
						StartCoroutine(mostrarStore());
						break;
						
						//FACEBOOK
						
						case "BannerFace":
						StartCoroutine(publicarCaptura());
						break;
						
						case "LogoutFace":
						FB.Logout();
						break;
						
						//FACEBOOK
						
					}
					
				}
			}
		}
	}
	
	void mostrarPopupSalir(){
		GameObject[] popups = GameObject.FindGameObjectsWithTag("PopupSalir");
		if(popups.Length==0){
			Instantiate(Resources.Load("PopupSalir"));
		}
	}
	
	IEnumerator volverCategorias(){
		// Switches the camera back to the presentation view only if it is on the game view, and
		// hides the question image.
		if(ControladorCamara.POSICION_ACTUAL==ControladorCamara.POSICION_JUEGO){
			Camera.main.SendMessage("cambiarCamara",ControladorCamara.POSICION_PRESENTACION);
		}
		img.SetActive(false);
		yield return null;
	}
	
	public void switchCartelAccion(){
		if(cartelAccion.activeInHierarchy){
			cartelAccion.SetActive(false);
		}
		else{
			cartelAccion.SetActive(true);
		}
	}
	
	IEnumerator mostrarStore(){
		// Marks a popup as open and disables game taps before the store prefab is spawned;
		// botonApretado is cleared right away, since clickHabilitado now blocks input.
		if(botonApretado==false && GameManager.popup==false){
			GameManager.popup=true;
			botonApretado=true;
			switchCartelAccion();
			ReproducirSonido.sonido(sonidoBoton, transform.position);
			bannerStore.animation.Play("boton");
			yield return new WaitForSeconds(bannerStore.animation["boton"].length);
			bannerStore.animation["moverBannerStore"].speed = 1;
			bannerStore.animation["moverBannerStore"].normalizedTime=0;
			bannerStore.animation.Play("moverBannerStore");
			Instantiate(Resources.Load("Store"));
			botonApretado=false;
			GameManager.clickHabilitado = false;
		}
	}
	
	IEnumerator mostrarCartelAccion(){
		// Plays the store banner's move clip backward from its end, which brings the banner back
		// while the action sign is shown.
		bannerStore.animation["moverBannerStore"].speed = -1;
		bannerStore.animation["moverBannerStore"].normalizedTime=1;
		bannerStore.animation.Play("moverBannerStore");
		cartelAccion.SetActive(true);
		// The first sprite is used only before the first question of a round, when numeroPregunta
		// is 0; later signs use the second.
		if(GameManager.numeroPregunta == 0){
			cartelAccion.GetComponent<SpriteRenderer>().sprite = spriteCartelAccion[0];
		}
		else{
			cartelAccion.GetComponent<SpriteRenderer>().sprite = spriteCartelAccion[1];
		}

		yield return new WaitForSeconds(0.2f);
		cartelAccion.animation["cartelAccionAparecer"].normalizedTime = 0;
		cartelAccion.animation["cartelAccionAparecer"].speed = 1;
		cartelAccion.animation.Play("cartelAccionAparecer");
		botonSettings.animation["botonSettings"].normalizedTime = 1;
		botonSettings.animation["botonSettings"].speed = -1;
		botonSettings.animation.Play("botonSettings");
	}
	
	IEnumerator nuevaPregunta() {
		if(botonApretado==false && GameManager.popup==false){
			botonApretado=true;
			ReproducirSonido.sonido(sonidoBoton, transform.position);

			// Resets the header countdown, moves the store banner and the settings button out, and
			// plays the action sign's appear clip backward to hide it.
			header.SendMessage("resetearContador");
			tieneImg = false;
			
			bannerStore.animation["moverBannerStore"].speed = 1;
			bannerStore.animation["moverBannerStore"].normalizedTime=0;
			bannerStore.animation.Play("moverBannerStore");
			
			botonSettings.animation["botonSettings"].speed = 1;
			botonSettings.animation["botonSettings"].normalizedTime = 0;
			botonSettings.animation.Play("botonSettings");
			
			cartelAccion.animation["cartelAccionAparecer"].normalizedTime = 1;
			cartelAccion.animation["cartelAccionAparecer"].speed = -1;
			cartelAccion.animation.Play("cartelAccionAparecer");
			
			yield return new WaitForSeconds(cartelAccion.animation["cartelAccionAparecer"].length);
			cartelAccion.SetActive(false);
			
			
			animation["mostrarGUIJuego"].normalizedTime = 0;
			animation["mostrarGUIJuego"].speed = 1;
			animation.Play("mostrarGUIJuego");
			
			// The question loads only after the GUI clip ends. The tap lock is released here, but
			// answers stay blocked until jugando is set.
			yield return new WaitForSeconds(animation["mostrarGUIJuego"].length);
			
			cargarPregunta();
			botonApretado=false;
		}
	}
	
	void cargarPregunta(){
		IList preguntas = Camera.main.GetComponent<RecuperarDatos>().preguntas;
		// numeroPregunta indexes both the question list and RecuperarDatos.imagenes, so it is
		// incremented only at the end, after both reads.
		IDictionary pr = (IDictionary)preguntas[GameManager.numeroPregunta]; 
		GameManager.preguntaActual = pr["pregunta"].ToString();
		
		
		// The correct answer fills slot 0 and is also copied to respuestaCorrecta, because
		// mostrarRespuestas shuffles opciones in place and answers are later matched by text.
		GameManager.opciones[0] = pr["respuesta"].ToString();
		GameManager.opciones[1] = pr["opcion2"].ToString();
		GameManager.opciones[2] = pr["opcion3"].ToString();
		GameManager.opciones[3] = pr["opcion4"].ToString();
		
		
		GameManager.respuestaCorrecta =  pr["respuesta"].ToString();
		
		GameManager.pista =  pr["pista"].ToString();

		GameManager.imagenPregunta = pr["img"].ToString();
		
		// An empty img field means no image; otherwise the preloaded texture is wrapped in a
		// sprite with its pivot at the bottom-left and 100 pixels per unit.
		if(GameManager.imagenPregunta!=string.Empty){
			
			Texture2D tex = Camera.main.GetComponent<RecuperarDatos>().imagenes[GameManager.numeroPregunta];
			
			Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector3.zero, 100f);
			img.GetComponent<SpriteRenderer>().sprite = sprite;
			cargandoImg.SetActive(false);
			img.SetActive(true);
			img.animation["fadeImg"].speed = 1;
			img.animation["fadeImg"].normalizedTime = 0;
			img.animation.Play("fadeImg");
			tieneImg = true;
		}
		
		// The answer time comes from the question data and must parse as an integer, or int.Parse
		// throws; it also seeds the header countdown.
		GameManager.tiempoRespuesta = int.Parse(pr["tiempo_respuesta"].ToString());
		ControladorHeader.contadorActual = GameManager.tiempoRespuesta;
		mostrarPregunta();
		StartCoroutine(mostrarRespuestas());
		// Appends the question id to a semicolon-separated list stored per category; for example,
		// an empty key becomes 12, then 12;37 after the next question.
		string preguntasA = PlayerPrefs.GetString("preguntas_"+GameManager.categoriaActual);
		if(preguntasA!=string.Empty){
			preguntasA += ";"+pr["id"].ToString();
		}
		else{
			preguntasA = pr["id"].ToString();
		}
		PlayerPrefs.SetString("preguntas_"+GameManager.categoriaActual, preguntasA);
		
		GameManager.numeroPregunta ++;
	}
	
	IEnumerator cerrarPregunta(){
		// Plays the GUI clip backward from its end to hide the panel while the blocks, text and
		// image are cleared.
		animation["mostrarGUIJuego"].speed = -1;
		animation["mostrarGUIJuego"].normalizedTime = 1;
		animation.Play("mostrarGUIJuego");
		
		GameObject[] bloquesRespuesta = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
		if(bloquesRespuesta.Length > 0){
			foreach(GameObject o in bloquesRespuesta){
				Destroy(o);
			}
		}
		textoPregunta.text="";
		img.SetActive(false);
		
		yield return new WaitForSeconds(animation["mostrarGUIJuego"].length);
		
		// cargarPregunta has already advanced numeroPregunta, so with, say, 10 per round the stats
		// appear once the tenth question has closed.
		if(GameManager.numeroPregunta<GameManager.PREGUNTAS_POR_RONDA){
			StartCoroutine(mostrarCartelAccion());
		}
		else{
			mostrarStats();
		}
		
		botonApretado=false;
	}
	
	void mostrarStats(){
		Instantiate(Resources.Load("Stats"));
	}
	
	/// <summary>
	/// Handles a time-out: it stops answer taps, counts the question as failed and shows the
	/// correct block in green before the result sign.
	/// </summary>
	void tiempoCompleto(){
		GameManager.jugando = false;
		rc=false;
		// A time-out costs the same as a wrong answer, and the score stays within 0..1000000.
		GameManager.puntaje = Mathf.Clamp(GameManager.puntaje - int.Parse(GameManager.puntajePregunta), 0, 1000000);
		ControladorBonus.contador = 0;
		
		GameObject[] bloquesRespuesta = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
		if(bloquesRespuesta.Length > 0){
			foreach(GameObject br in bloquesRespuesta){
				string respuestaBloque = br.GetComponent<BloqueRespuesta>().textoRespuesta;
				if(GameManager.respuestaCorrecta == respuestaBloque){
					GameObject fv = br.transform.FindChild("fondoVariable").gameObject;
					fv.animation.Play("botonVerde");
				}
			}
		}
		
		StartCoroutine(mostrarCartel());
	}
	
	IEnumerator mostrarCartel(){
		GameObject mensaje = cartel.transform.FindChild("Mensaje").gameObject;
		// A correct answer uses colour 0 and the correct sprite; a wrong one uses colour 1, and it
		// shows the time-out sprite only when tiempoRespuesta is 0.
		if(rc==true){		
			cartel.GetComponent<SpriteRenderer>().color = colores[0];
			mensaje.GetComponent<SpriteRenderer>().sprite = cartelCorrecto;
		}
		else{
			cartel.GetComponent<SpriteRenderer>().color = colores[1];
			if(GameManager.tiempoRespuesta == 0){
				mensaje.GetComponent<SpriteRenderer>().sprite = cartelTiempo;
			}
			else{
				mensaje.GetComponent<SpriteRenderer>().sprite = cartelIncorrecto;	
			}
		}
		
		textoPregunta.text="";
		cartel.animation["cartel"].speed = 1;
		cartel.animation["cartel"].normalizedTime=0;
		cartel.animation.Play("cartel");
		yield return new WaitForSeconds(cartel.animation["cartel"].length);
		mensaje.animation["mensajeRespuesta"].speed = 1;
		mensaje.animation["mensajeRespuesta"].normalizedTime=0;
		mensaje.animation.Play("mensajeRespuesta");
		// Holds the message for GameManager.DURACION_CARTEL seconds and hides the hint, then plays
		// both clips backward; cerrarPregunta starts without waiting for those clips.
		yield return new WaitForSeconds(GameManager.DURACION_CARTEL);
		ayudas.SendMessage("ocultarPista");
		mensaje.animation["mensajeRespuesta"].speed = -1;
		mensaje.animation["mensajeRespuesta"].normalizedTime=1;
		mensaje.animation.Play("mensajeRespuesta");
		
		cartel.animation["cartel"].speed = -1;
		cartel.animation["cartel"].normalizedTime=1;
		cartel.animation.Play("cartel");
		StartCoroutine(cerrarPregunta());
	}
	
	/// <summary>
	/// Matching is by text, so any block whose text equals respuestaCorrecta counts as correct.
	/// </summary>
	bool respuestaCorrecta(GameObject o){
		string respuestaBloque = o.GetComponent<BloqueRespuesta>().textoRespuesta;
		if(GameManager.respuestaCorrecta == respuestaBloque){
			rc = true;
			return true;
		}
		else{
			rc = false;
			return false;
		}
	}
	
	IEnumerator boton(GameObject o){
		GameManager.jugando = false;
		botonApretado = true;

		GameObject fondoVariable = o.transform.FindChild("fondoVariable").gameObject;
		if(respuestaCorrecta(o)==true){
			ReproducirSonido.sonido(sonidoCorrecto, transform.position);
			fondoVariable.animation.Play("botonVerde");
			puntajeGanadoCartel.GetComponent<TextMesh>().text="+"+GameManager.puntajePregunta;
			
			// puntajePregunta is a string that must parse as an integer; a correct answer adds it
			// to the score, extends the bonus streak and adds MONEDAS_POR_PREGUNTA coins.
			GameManager.puntaje+= int.Parse(GameManager.puntajePregunta);
			ControladorBonus.contador ++;
			GameManager.respuestasCorrectas++;
			
			GameManager.monedas += GameManager.MONEDAS_POR_PREGUNTA;
		}
		else{
			ReproducirSonido.sonido(sonidoError, transform.position);
			fondoVariable.animation.Play("botonRojo");
			// The shown penalty is 0 when the score is already 0, since the clamp below keeps it
			// there.
			if(GameManager.puntaje>0){
				puntajeGanadoCartel.GetComponent<TextMesh>().text="-"+GameManager.puntajePregunta;
			}
			else{
				puntajeGanadoCartel.GetComponent<TextMesh>().text="0";
			}
			if(GameManager.vibracion == 1){
				Handheld.Vibrate();
			}
			
			GameManager.puntaje -= int.Parse(GameManager.puntajePregunta);
			ControladorBonus.contador = 0;
			
			GameObject[] bloquesRespuesta = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
			if(bloquesRespuesta.Length > 0){
				foreach(GameObject br in bloquesRespuesta){
					string respuestaBloque = br.GetComponent<BloqueRespuesta>().textoRespuesta;
					if(GameManager.respuestaCorrecta == respuestaBloque){
						GameObject fv = br.transform.FindChild("fondoVariable").gameObject;
						fv.animation.Play("botonVerde");
					}
				}
			}
		}
		
		// Clamps to 0..1000000; for example, a score of 30 minus 50 gives -20 and ends at 0.
		GameManager.puntaje = Mathf.Clamp(GameManager.puntaje,0,1000000);
		yield return new WaitForSeconds(fondoVariable.animation["botonVerde"].length * Time.timeScale);
		
		StartCoroutine(mostrarCartel());
	}
	
	
	IEnumerator mostrarRespuestas(){
		int i=0;
		// A template block is spawned at y 0.85 and cloned once per option; it supplies the start
		// height and block size, and is destroyed afterwards.
		GameObject br = Instantiate(Resources.Load("BloqueRespuesta")) as GameObject;
		br.transform.localPosition = new Vector3(0, 0.85f, 0);
		GameObject contenido = GameObject.Find("Contenido");
		float separacionEntreBloques = 0.1f;

		// The in-place shuffle lets the correct answer, loaded into slot 0, land in any of the
		// four blocks.
		reshuffle(GameManager.opciones);
		foreach(string opcion in GameManager.opciones){
			bloquesRespuesta[i] = Instantiate(br, br.transform.position, br.transform.rotation) as GameObject;
			bloquesRespuesta[i].transform.parent = contenido.transform;
			bloquesRespuesta[i].AddComponent<BloqueRespuesta>();
			bloquesRespuesta[i].GetComponent<BloqueRespuesta>().textoRespuesta = opcion;

			GameObject o = bloquesRespuesta[i].transform.FindChild("Opcion").gameObject;
			GameObject fondoBlanco = br.transform.FindChild("fondoBlanco").gameObject;
			// Each block steps down by its sprite height plus 0.1; for example, with a height of
			// 0.5 the blocks sit at y 0.85, 0.25, -0.35 and -0.95.
			float altoBloque = fondoBlanco.GetComponent<SpriteRenderer>().bounds.extents.y*2 + separacionEntreBloques;
			

			Vector2 nuevaPosicion = new Vector2(0, br.transform.position.y - altoBloque*i);
			
			bloquesRespuesta[i].transform.localPosition = nuevaPosicion;
			o.transform.localPosition = posicionTextoRespuestas[i];
			bloquesRespuesta[i].animation.Play();
			// Each block's clip is split in two: the sound plays halfway and the text is set at
			// the end, so the blocks appear one after another.
			yield return new WaitForSeconds(bloquesRespuesta[i].animation["bloqueRespuesta"].length/2);
			
			ReproducirSonido.sonido(sonidoRespuestas, transform.position);
			
			yield return new WaitForSeconds(bloquesRespuesta[i].animation["bloqueRespuesta"].length/2);
			o.guiText.text = opcion;
			
			float porcentaje = 34f;
			// The font size scales with screen width at 34 per 800 pixels, truncated; for example,
			// a screen 1080 wide gives 45.
			o.guiText.fontSize = (int)(Screen.width*porcentaje)/800;

			
			i++;
		}
		Destroy(br);
		
		yield return new WaitForSeconds(bloquesRespuesta[0].animation["bloqueRespuesta"].length);
		// Answer taps open only after the first block's clip length has passed once more, and the
		// screenshot then records the full question for Facebook.
		GameManager.jugando = true;
		StartCoroutine(TakeScreenshot());
	}
	
	void mostrarPregunta(){
		int porcentaje=0;
		
		// A question with an image uses position 1 and size 30 per 800 pixels of width, otherwise
		// position 0 and size 40; at 1080 wide that is 40 or 54.
		if(tieneImg==true){
			porcentaje = 30;
			textoPregunta.transform.localPosition = new Vector3(textoPregunta.transform.localPosition.x, posicionTextoPregunta[1], 0);
		}
		else{
			porcentaje = 40;
			textoPregunta.transform.localPosition = new Vector3(textoPregunta.transform.localPosition.x, posicionTextoPregunta[0], 0);
		}
		
		textoPregunta.fontSize = Screen.width*porcentaje/800;
		textoPregunta.text = GameManager.preguntaActual;
	}

	/// <summary>
	/// Lets other components mark the current answer as correct before mostrarCartel reads rc.
	/// </summary>
	public void setRc(){
		rc=true;
	}

	public void ocultarRespuestas(){
		foreach(GameObject br in bloquesRespuesta){
			br.transform.FindChild("Opcion").guiText.text = string.Empty;
		}
	}
	
	void reshuffle(string[] texts) {
		// Fisher-Yates shuffle: slot t swaps with a random slot from t to the end, since the
		// integer Random.Range excludes its upper bound; for 4 options, slot 0 draws from 0..3 and
		// slot 3 always keeps its value.
		for (int t = 0; t < texts.Length ; t++) {
			string tmp = texts[t];
			int r = Random.Range(t, texts.Length);
			texts[t] = texts[r];
			texts[r] = tmp;
		}
	}
}
