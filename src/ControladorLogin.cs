/*
 * Drives a Google Play Games sign-in button on the presentation screen. A tap signs the player
 * out, or else starts authentication; the result is kept in GameManager.logueado and in the
 * aceptaLogueo preference. The button's sprite follows that state, and the play and more-games
 * buttons are revealed after any sign-in attempt.
 */
using UnityEngine;
using System.Collections;

public class ControladorLogin : MonoBehaviour {
	
	public Sprite spriteLogin;
	public Sprite spriteLogout;
	public GameObject moduloPresentacion;
	
	public GameObject textoEstado;
	bool clickAutorizado;
	
	GameObject botonJugar, fondoNegro;
	GameObject botonMasJuegos;

	void Awake(){
		botonJugar = GameObject.Find("BotonJugar");
		botonMasJuegos = GameObject.Find("BotonMasJuegos");
	}
	// Use this for initialization
	void Start () {
		// Defaults to 1 on first run. It becomes 0 after a sign-out or a failed sign-in, and that
		// stops determinarAccion from prompting again; a sign-in sets it back to 1.
		if(!PlayerPrefs.HasKey("aceptaLogueo")) PlayerPrefs.SetInt("aceptaLogueo",1);
		determinarEstado();
		clickAutorizado = true;
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.touchCount==1){
			Touch mitouch=Input.GetTouch(0);
			RaycastHit2D hit2D = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(mitouch.position), Vector3.zero);
			
			// Only a Began touch on this object's own collider counts, and only while no earlier
			// tap is still animating.
			if(hit2D.collider && mitouch.phase==TouchPhase.Began && clickAutorizado && hit2D.collider.gameObject==gameObject){
				StartCoroutine(cambiarEstadoLogin());
			}
		}
	}
	
	public void determinarEstado(){
		if(GameManager.logueado==true){
			GetComponent<SpriteRenderer>().sprite = spriteLogout;
		}
		else{
			GetComponent<SpriteRenderer>().sprite = spriteLogin;
		}
	}
	
	IEnumerator cambiarEstadoLogin(){
		clickAutorizado=false;
		animation.Play("boton");

		yield return new WaitForSeconds(animation["boton"].length);
		// Signing out also stores aceptaLogueo as 0, so determinarAccion will not prompt on later
		// visits.
		if(GameManager.logueado==true){
			((GooglePlayGames.PlayGamesPlatform) Social.Active).SignOut();
			GameManager.logueado = false;
			PlayerPrefs.SetInt("aceptaLogueo",0);
			determinarEstado();
		}
		else{
			mostrarLogueo();
		}
		clickAutorizado = true;
	}
	
	public void determinarAccion(){
		// Prompts for sign-in only when signed out and still accepted; otherwise it plays the
		// reveal clip on the play, login and more-games buttons.
		if(GameManager.logueado ==false && PlayerPrefs.GetInt("aceptaLogueo")==1 ){
			mostrarLogueo();
		}
		else{
			botonJugar.animation.Play("botonJugar");
			animation.Play("botonJugar");
			botonMasJuegos.animation.Play("botonJugar");
		}
	}
	
	public void mostrarLogueo(){
		if(GameManager.logueado == false){
			GooglePlayGames.PlayGamesPlatform.Activate();
			textoEstado.SetActive(true);
			textoEstado.guiText.text = "Por favor espere...";
			
			Social.localUser.Authenticate ((bool success) => {
	            if (success) {
					textoEstado.guiText.text = "Perfecto!";
					GameManager.logueado = true;
					PlayerPrefs.SetInt("aceptaLogueo",1);
					// The status text is cleared two seconds later through resetearTexto.
					Invoke("resetearTexto",2);
	                determinarEstado();
	            }
	            else {
					textoEstado.guiText.text = string.Empty;
					PlayerPrefs.SetInt("aceptaLogueo",0);
					GameManager.logueado = false;					
					Invoke("resetearTexto",2);
					determinarEstado();
	            }
				// A fully transparent play button means it has not been revealed yet, so the
				// buttons are shown here whether sign-in succeeded or failed.
				if(botonJugar.GetComponent<SpriteRenderer>().color.a == 0){
					botonJugar.animation.Play("botonJugar");
					animation.Play("botonJugar");
					botonMasJuegos.animation.Play("botonJugar");
				}
	        });
		}
    }
	
	void resetearTexto(){
		textoEstado.guiText.text = string.Empty;
	}
}
