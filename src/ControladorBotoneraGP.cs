using UnityEngine;
using System.Collections;

public class ControladorBotoneraGP : MonoBehaviour {
		
		public GameObject moduloPresentacion;
		
		//control de sonido
		public AudioClip sonido;
		
		// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// BOTON TOUCH
		// verificamos si existe un toque en la pantalla
		if(Input.touchCount == 1)
		{
			Touch myTouch = Input.GetTouch(0);
			
			//realizamos una ray desde la camara hasta la posicion del touch, controlando si este pego en algun boton y que click no esta deshabilitado
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
			
			if (hit.collider) 
			{	
				//control para que no se ejecute cuando suelta el boton o se mueve
				if(myTouch.phase == TouchPhase.Began){
				
					//switch de botones segun tag y nombre
					switch (hit.collider.name){
						case "BotonRate":
							StartCoroutine(boton(hit.collider.gameObject,"cargarRate"));
						
						break;
						case "BotonLogros":
							StartCoroutine(boton(hit.collider.gameObject,"cargarLogros"));
						break;
						case "BotonRanking":
							StartCoroutine(boton(hit.collider.gameObject,"cargarRanking"));
						break;
					}
				}
			}
		}	
	}
	
	/// <summary>
	/// Waits for the press animation and then starts the named coroutine, so the string must match
	/// one of the methods below.
	/// </summary>
	IEnumerator boton(GameObject o, string metodo){
		//ejecutamos la animacion
		o.animation.Play();
		
		//reproducimos un sonido
		ReproducirSonido.sonido(sonido,transform.position);
		
		//esperamos que termine la animacion
		yield return new  WaitForSeconds(o.animation["boton"].length);
		
		//in voke permite llamar a un metodo por string
		StartCoroutine(metodo);
	}
	
	IEnumerator cargarRate(){
		//url para cargar en android
		//abrimos el navegador con la url correspondiente
		//application.openurl esta dentro de un trycatch porque si no tiene conexion -error- sale del juego
		try{
			Application.OpenURL(GameManager.urlAndroidStore);
		}catch (UnityException){}
		
		yield return null;
	}
	
	IEnumerator cargarLogros(){
		// The achievements and leaderboard only open once the player is logged in, otherwise the
		// tap does nothing.
		if(GameManager.logueado){
			Social.ShowAchievementsUI();
		}
		
		yield return null;
	}
	
	IEnumerator cargarRanking(){
		if(GameManager.logueado){
			((GooglePlayGames.PlayGamesPlatform) Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
		}
		
		yield return null;
	}
	
}
