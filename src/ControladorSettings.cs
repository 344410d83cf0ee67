/*
 * Opens the settings popup when the single touch begins on BotonSettings. After the button's
 * animation it instantiates the Pausa resource, unless an object tagged PopupSettings already
 * exists. GameManager.popup is set on entry, so no second popup opens while it stays true.
 */
using UnityEngine;
using System.Collections;

public class ControladorSettings : MonoBehaviour {

	private bool botonApretado;

	private GameObject pantallaSettings;

	void Start () {
		pantallaSettings = null;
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
						
						switch(collidedWith.name) {
						case "BotonSettings":
							StartCoroutine(mostrarSettings(collidedWith));
							break;
						}
						
					}
					
				}
				
			}

		}

	}
	
	IEnumerator mostrarSettings(GameObject o){
		
		if(!botonApretado && !GameManager.popup){
		
			botonApretado = true;

			pantallaSettings = GameObject.FindGameObjectWithTag("PopupSettings");
			
			GameManager.popup = true;
			
			if(pantallaSettings == null){
				
				// Sets the speed to 1 / timeScale so the button animates at normal rate while the
				// game is slowed or paused.
				o.animation["boton"].speed = 1 / Time.timeScale; 
				o.animation.Play("boton");
				// Example: with timeScale 0.5 the clip plays at speed 2 and the wait is half its
				// length in scaled seconds, so both last the clip's length in real time.
				yield return new WaitForSeconds(o.animation["boton"].length * Time.timeScale);
				
				pantallaSettings = Instantiate(Resources.Load("Pausa")) as GameObject;
				
			}
			
			botonApretado = false;
		
		}
	
	}
	
	
}
