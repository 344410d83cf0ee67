/*
 * Drives the title screen: a touch on BotonJugar, BotonCerrarJuego or BotonMasJuegos plays a click
 * sound and the button's animation, then starts a coroutine by name that moves the camera or quits
 * the application. botonApretado stays set for the whole press, so touches during a button
 * animation are ignored. Start creates the ad banner and plays the screen's default animation.
 * Each enable after GameManager.start is set restores the backgrounds and the presentation music.
 */
using UnityEngine;
using System.Collections;

public class ControladorPresentacion : MonoBehaviour {

	public AudioClip sonidoGenerico;
	public GameObject musica;
    public GameObject botonLogin;

	private bool botonApretado;

	private GameObject botonJugar;


	void Awake () {
		
		botonJugar = transform.FindChild ("BotonJugar").gameObject;

    }
	
	
	void Start () {
		botonApretado = false;

        GameManager.crearBanner();

        animation.Play();

	}

    void pedirLogueo()
    {
        botonLogin.SendMessage("determinarAccion");
    }
	
	void OnEnable () {

		if(GameManager.start){

			Camera.main.SendMessage("aclararFondos");

			musica.GetComponent<ReproducirMusica>().reproducirMusicaPresentacion();


		}
		
	}
	
	void Update () {

		if(Input.touchCount == 1){

			Touch t = Input.GetTouch(0);
			
			// A zero-direction 2D raycast tests only the collider under the touch point, after
			// converting it from screen to world coordinates.
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position),Vector2.zero);
			
			if(hit.collider){
				
				GameObject collidedWith = hit.collider.gameObject;
				
				if(t.phase == TouchPhase.Began){
					
					if(!botonApretado){
						
						switch(collidedWith.name) {
						case "BotonJugar":
							StartCoroutine(boton(collidedWith, "mostrarPantallaNiveles"));
							break;
						case "BotonCerrarJuego":
							StartCoroutine(boton(collidedWith, "cerrarJuego"));
							break;
						case "BotonMasJuegos":
							StartCoroutine(boton(collidedWith, "mostrarApps"));
							break;
						}
						
					}
					
				}
				
			}

		}

	}
	
	IEnumerator boton(GameObject o, string funcion){
		
		botonApretado = true;
		
		ReproducirSonido.sonido(sonidoGenerico, transform.position);
		
		if(o.GetComponent<Animation>()){
			
			o.animation.Play("boton");
			yield return new WaitForSeconds(o.animation["boton"].length * 2); // x2 xq la animacion de los botones es en camara lenta
			
		}
		
		if(funcion != null) {
			// funcion names a method of this component, and StartCoroutine(string) looks it up by
			// name, so the strings in Update must match those method names exactly.
			StartCoroutine(funcion);
		}
		
		botonApretado = false;
		
	}


	 void mostrarApps(){
		
		Camera.main.SendMessage("cambiarCamara",ControladorCamara.POSICION_APPS);
		
	}
	
	IEnumerator mostrarPantallaNiveles(){
		
		Camera.main.SendMessage("cambiarCamara", ControladorCamara.POSICION_NIVELES);
		
		return null;
		
	}
	
	IEnumerator cerrarJuego(){
		
		Application.Quit();
		
		yield return null;

	}

	
	void activarBotonJugar () {
	
		botonJugar.SetActive(true);
		
		// Resetting speed and normalizedTime makes the clip play forward from its first frame on
		// every activation.
		botonJugar.animation["botonJugar"].speed = 1;
		botonJugar.animation["botonJugar"].normalizedTime = 0;
		botonJugar.animation.Play("botonJugar"); 

	}
	
	void desactivarBotonJugar () {
	
		botonJugar.SetActive(false);
	 
	}


}
