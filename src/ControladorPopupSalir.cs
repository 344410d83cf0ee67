/*
 * Runs the exit confirmation popup. It disables game taps and spawns a dark background, then waits
 * for a tap on either button. After the button and popup clips play backward, choosing exit
 * returns the game module to the categories. It also restores the score saved in PlayerPrefs and
 * clears the bonus streak. Either choice then re-enables taps, clears the popup flag and destroys
 * the popup.
 */
using UnityEngine;
using System.Collections;

public class ControladorPopupSalir : MonoBehaviour {

	GameObject moduloJuego;
	bool botonApretado;
	GameObject fondoNegro;
	void Awake(){
		moduloJuego = GameObject.Find("Juego");
	}
	// Use this for initialization
	void Start () {
		GameManager.clickHabilitado = false;
		fondoNegro = Instantiate(Resources.Load("fondoNegro")) as GameObject;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount==1){
			
			Touch mitouch=Input.GetTouch(0);
			RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mitouch.position), Vector3.zero);
			
			if(hit2D.collider){
				GameObject o = hit2D.collider.gameObject;
				if(mitouch.phase==TouchPhase.Began && botonApretado==false){
					switch(o.name){
						case "botonContinuar":
						StartCoroutine(boton(o, "continuar"));
						break;
						case "botonSalir":
						StartCoroutine(boton(o, "salir"));
						break;
					}
				}
			}
		}
	}
	
	IEnumerator boton(GameObject o, string accion){
		if(botonApretado==false){
			botonApretado=true;
			o.animation.Play();
			yield return new WaitForSeconds(o.animation["boton"].length);
			
			animation["popupSalir"].speed = -1;
			animation["popupSalir"].normalizedTime=1;
			animation.Play("popupSalir");
			fondoNegro.GetComponent<FondoNegro>().cerrar();
			yield return new WaitForSeconds(animation["popupSalir"].length);
			// Exiting discards the round's unsaved score by reloading the stored puntaje value.
			if(accion == "salir"){
				moduloJuego.SendMessage("volverCategorias");
				GameManager.puntaje = PlayerPrefs.GetInt("puntaje");
				ControladorBonus.contador = 0;
			}
			GameManager.clickHabilitado = true;	
			GameManager.popup = false;
			Destroy(gameObject);
		}
	}
}
