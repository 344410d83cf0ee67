/*
 * Runs an error popup. A touch on the object tagged CerrarError plays a sound and the button's
 * animation. Then cerrarError moves the camera to the presentation position, plays popupError
 * backward and destroys the popup after that clip's length.
 */
using UnityEngine;
using System.Collections;

public class ErrorHandler : MonoBehaviour {

	public AudioClip sonidoGenerico;
	private bool botonApretado;

	void Start () {
		botonApretado = false;
	}

	void Update () {

		if(Input.touchCount == 1){
			
			Touch t = Input.GetTouch(0);
			
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position),Vector2.zero);
			
			if(hit.collider){
				
				GameObject collidedWith = hit.collider.gameObject;
				
				if(t.phase == TouchPhase.Began){
					
					if(!botonApretado){
						
						switch(collidedWith.tag) {
							
						case "CerrarError":
							StartCoroutine(boton(collidedWith, "cerrarError"));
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
		
		// The touched object must have an Animation with a clip named boton. The speed and the
		// wait compensate for Time.timeScale, so the press lasts the clip's real length.
		o.animation["boton"].speed = 1 / Time.timeScale; 
		o.animation.Play("boton");
		yield return new WaitForSeconds(o.animation["boton"].length * Time.timeScale);

		if(funcion != null) {
			StartCoroutine(funcion);
		}
		
		botonApretado = false;

	}

	IEnumerator cerrarError(){

		Camera.main.SendMessage("cambiarCamara", ControladorCamara.POSICION_PRESENTACION); // fuerzo para que no suceda ningun error en el Camera.main que llama ahora

		animation["popupError"].speed = -1;
		animation["popupError"].normalizedTime = 1;
		animation.Play("popupError");
		
		yield return new WaitForSeconds(animation["popupError"].length);
		
		Destroy (this.gameObject);

	}

}
