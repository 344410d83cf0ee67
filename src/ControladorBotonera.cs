using UnityEngine;
using System.Collections;

/// <summary>
/// Toggles music, sounds and vibration, storing each as 1 or 0 in PlayerPrefs and in GameManager.
/// </summary>
public class ControladorBotonera : MonoBehaviour {

	//control de sonido
	public AudioClip sonidoBoton;
	
	
	//sprites p ara cambiar
	public Sprite botonMusicaOn;
	public Sprite botonMusicaOff;
	public Sprite botonSonidosOn;
	public Sprite botonSonidosOff;
	public Sprite botonVibracionOn;
	public Sprite botonVibracionOff;
	
	//botones de configuracion
	public GameObject bm;
	public GameObject bs;
	public GameObject bv;
	
	private bool activo;
	
	void OnEnable(){
		activo = true;
		
		// A missing key defaults to on, so a first launch starts with everything enabled.
		if(!PlayerPrefs.HasKey("musica")){
			PlayerPrefs.SetInt("musica",1);
			GameManager.musica = 1;
		}
		
		if(!PlayerPrefs.HasKey("sonidos")){
			PlayerPrefs.SetInt("sonidos",1);
			GameManager.sonidos = 1;
		}
		
		if(!PlayerPrefs.HasKey("vibracion")){
			PlayerPrefs.SetInt("vibracion",1);
			GameManager.vibracion = 1;
		}
		
		//verificamos el sonido
		if(PlayerPrefs.GetInt("sonidos") == 0){
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
		}else{
			bs.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
		}
		//verificamos la musica
		if(PlayerPrefs.GetInt("musica") == 0){
			bm.GetComponent<SpriteRenderer>().sprite = botonMusicaOff;
		}else{
			bm.GetComponent<SpriteRenderer>().sprite = botonMusicaOn;
		}
		//verificamos la vibracion
		if(PlayerPrefs.GetInt("vibracion") == 0){
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
		}else{
			bv.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
		}
		
		
		//seteamos los valores en el gamemanager
		GameManager.sonidos = PlayerPrefs.GetInt("sonidos");
		GameManager.musica = PlayerPrefs.GetInt("musica");
		GameManager.vibracion = PlayerPrefs.GetInt("vibracion");
		
	}//fin del onEnable
	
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
				//llamamos al gameobject que encontro la ray
				GameObject botonTocado = hit.collider.gameObject;
				
				//control para que no se ejecute cuando suelta el boton o se mueve
				if(myTouch.phase == TouchPhase.Began && activo == true){
				
					//switch de botones segun tag y nombre
					switch (botonTocado.name){
						// Matching is on the object name, so the buttons must keep these names
						// even while showing the off sprite.
						case "botonMusicaOn":
							StartCoroutine(boton(botonTocado));
							setearMusica(botonTocado);
							break;
						case "botonSonidosOn":
							StartCoroutine(boton(botonTocado));
							setearSonido(botonTocado);
							break;
						case "botonVibracionOn":
							StartCoroutine(boton(botonTocado));
							setearVibracion(botonTocado);
							break;
					}
				}
			}
		}	
	}
	
	IEnumerator boton(GameObject b){
		//reproducimos un sonido
		ReproducirSonido.sonido(sonidoBoton,transform.position);
		
		activo = false;
		//ampliamos el boton temporalmente y lo volvemos a la escala original
		if(Time.timeScale == 1){
			b.transform.localScale *= 1.2f;
			
			//le damos un respiro para mostrar el cambio de escala
			yield return new  WaitForSeconds(0.1f);
			
			// Dividing by the same 1.2 brings the scale back to where it was before the pulse.
			b.transform.localScale /= 1.2f;
		}
		activo = true;
	}
	
	//seteamos el modo de la variable si esta activado o desactivado el sonido
	void setearSonido(GameObject o){
		if(PlayerPrefs.GetInt("sonidos") == 1){
			PlayerPrefs.SetInt("sonidos",0);
			
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOff;
			GameManager.sonidos = 0;
		}else{
			PlayerPrefs.SetInt("sonidos",1);
			
			o.GetComponent<SpriteRenderer>().sprite = botonSonidosOn;
			GameManager.sonidos = 1;
		}	
	}
	
	//seteamos el modo de la variable si esta activado o desactivado la musica
	void setearMusica(GameObject o){
		if(PlayerPrefs.GetInt("musica") == 1){
			// Music also flips the ReproducirMusica flag, which the other two settings do not.
			ReproducirMusica.reproducirMusica = false;
			PlayerPrefs.SetInt("musica",0);
			
			o.GetComponent<SpriteRenderer>().sprite = botonMusicaOff;
			GameManager.musica = 0;
		}else{
			ReproducirMusica.reproducirMusica = true;
			PlayerPrefs.SetInt("musica",1);
			
			o.GetComponent<SpriteRenderer>().sprite = botonMusicaOn;
			GameManager.musica = 1;
		}
		
	}
	
	//seteamos el modo de la variable si esta activado o desactivado la vibracion
	void setearVibracion(GameObject o){
		if(PlayerPrefs.GetInt("vibracion") == 1){
			PlayerPrefs.SetInt("vibracion",0);
			
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOff;
			GameManager.vibracion = 0;
		}else{
			PlayerPrefs.SetInt("vibracion",1);
			
			o.GetComponent<SpriteRenderer>().sprite = botonVibracionOn;
			GameManager.vibracion = 1;
		}
	}
}
