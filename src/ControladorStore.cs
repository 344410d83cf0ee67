/*
 * Runs the store popup while it exists: it hides BotonSettings, shows the coin balance and marks a
 * BloqueStore enabled when the balance covers its price. A touch on an object tagged BotonCanjear
 * or CerrarStore animates that button, then starts canjear or cerrarStore by name, and Escape also
 * closes. canjear adds the parent block's quantity to the matching help counter, deducts coins and
 * refreshes the displays. Closing reverses the open animations, restores popup, click and settings
 * state, and destroys the store.
 */
using UnityEngine;
using System.Collections;

public class ControladorStore : MonoBehaviour {
	
	
	public AudioClip sonidoMonedas;
	public AudioClip sonidoError;

	private bool botonApretado;
	
	private GameObject botonCanjear;
	private GameObject saldoDisponible;
	private GameObject mensaje;

	private GameObject botonSettings;

	private string textoMensaje;

	void Awake () {

		saldoDisponible = transform.FindChild("saldoDisponible").gameObject;
		mensaje = transform.FindChild ("mensaje").gameObject;
		
		mensaje.SetActive(false);

		botonSettings = GameObject.Find("BotonSettings");

		botonSettings.SetActive(false);

	}

	void Start () {
		botonApretado = false;
		setearSaldo();

		determinarHabilitado();
	}
	
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)){
			
			StartCoroutine(cerrarStore());

		}

		if(Input.touchCount == 1){

			Touch t = Input.GetTouch(0);
			
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position),Vector2.zero);
			
			if(hit.collider){
				
				GameObject collidedWith = hit.collider.gameObject;
				
				if(t.phase == TouchPhase.Began){

					if(!botonApretado){

						switch(collidedWith.tag) {
						case "BotonCanjear":
							StartCoroutine(boton(collidedWith, "canjear"));
							break;
						case "CerrarStore":
							StartCoroutine(boton(collidedWith, "cerrarStore"));
							break;
						}

					}
					
				}

			}

		}

	}

	IEnumerator boton(GameObject o, string funcion){
		
		// The pressed button is kept so canjear can reach its parent's BloqueStore after the
		// animation.
		botonCanjear = o;

		botonApretado = true;
		
		if(o.GetComponent<Animation>()){

			o.animation["boton"].speed = 1 / Time.timeScale; 
			o.animation.Play("boton");
			yield return new WaitForSeconds(o.animation["boton"].length * Time.timeScale);
			
		}
		
		if(funcion != null) {
			StartCoroutine(funcion);
		}

	
		botonApretado = false;

	}
	
	IEnumerator canjear () {
	
		int precio = botonCanjear.transform.parent.GetComponent<BloqueStore>().precio;
		int cantidad = botonCanjear.transform.parent.GetComponent<BloqueStore>().cantidad;
		
		string tipo = botonCanjear.transform.parent.GetComponent<BloqueStore>().tipo;
	
		// habilitado was set by determinarHabilitado, so the coin check happens there. For
		// example, 100 coins and price 80 enable the block; if this purchase leaves 20, the later
		// determinarHabilitado call disables any block priced over 20.
		if(botonCanjear.transform.parent.GetComponent<BloqueStore>().habilitado){
			switch(tipo){
				case "Pistas":
				GameManager.ayudaPista += cantidad;
				break;

				case "50/50":
				GameManager.ayuda50 += cantidad;
				break;

				case "Comodin":
				GameManager.ayudaComodin += cantidad;
				break;

			}
			ReproducirSonido.sonido(sonidoMonedas, transform.position);

			StartCoroutine(mostrarMensaje("Canje realizado!"));

			// Counters change only in GameManager memory here; guardarPuntaje and guardarAyudas
			// are what write them to PlayerPrefs.
			GameManager.monedas -= precio;

			setearSaldo();

			modificarNumerosBloques();

		}else{
			ReproducirSonido.sonido(sonidoError, transform.position);

			StartCoroutine(mostrarMensaje("No tienes suficientes monedas"));

		}

		botonApretado = false;

		determinarHabilitado();
		yield return null;
	}
	
	IEnumerator cerrarStore () {
		
		// Speed -1 from normalizedTime 1 plays the opening clip backward, from its last frame to
		// its first.
		animation["abrirStore"].speed = -1;
		animation["abrirStore"].normalizedTime = 1;
		animation.Play("abrirStore");

		yield return new WaitForSeconds(animation["abrirStore"].length);
		
		GameObject.Find ("Juego").SendMessage("switchCartelAccion");

		GameObject banner = GameObject.Find ("BannerStore");
		banner.animation["moverBannerStore"].speed = -1;
		banner.animation["moverBannerStore"].normalizedTime = 1;
		banner.animation.Play("moverBannerStore");

		GameManager.popup = false;
		
		GameManager.clickHabilitado = true;

		botonSettings.SetActive(true);

		GameObject[] bloquesAyuda = GameObject.FindGameObjectsWithTag("BloqueAyuda");
		
		if(bloquesAyuda.Length > 0){
			
			foreach(GameObject bloque in bloquesAyuda){

				// Each BloqueAyuda object receives checkearHabilitado once the counters may have
				// changed and the popup has closed.
				bloque.SendMessage("checkearHabilitado");
				
			}
			
		}
		
		Destroy(this.gameObject);
		
	}
	
	
	
	void setearSaldo(){
	
		saldoDisponible.GetComponent<TextMesh>().text = "Disponible : " + GameManager.monedas;
	
	}
	
	
	void determinarHabilitado(){

		GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueStore");
		
		if(bloques.Length > 0){
			
			foreach(GameObject bloque in bloques){

				int precioOriginal = bloque.GetComponent<BloqueStore>().precio;

				if(GameManager.monedas >= precioOriginal){
					
					bloque.GetComponent<BloqueStore>().habilitado = true;
					
				}else{

					bloque.GetComponent<BloqueStore>().habilitado = false;
					
				}

			}
			
		}

	}

	void modificarNumerosBloques(){
	
		GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueAyuda");
		
		if(bloques.Length > 0){

			foreach(GameObject bloque in bloques){

				bloque.SendMessage("actualizarNumero");
				
			}
			
		}
	
	}

	IEnumerator mostrarMensaje(string texto){
		
		TextMesh tm = mensaje.GetComponent<TextMesh>();
		
		mensaje.SetActive(true);
		
		tm.text = texto;
		
		// The message stays visible for two scaled seconds, then it is cleared and hidden.
		yield return new WaitForSeconds(2);
		
		tm.text = string.Empty;
		
		mensaje.SetActive(false);
		
	}
	
	/// <summary>
	/// Writes the three help counters under their PlayerPrefs keys without calling
	/// PlayerPrefs.Save.
	/// </summary>
	public static void guardarAyudas () {
	
		PlayerPrefs.SetInt("ayuda_comodin", GameManager.ayudaComodin);
		PlayerPrefs.SetInt("ayuda_pista", GameManager.ayudaPista);
		PlayerPrefs.SetInt("ayuda_50", GameManager.ayuda50);
		
	}
	
	

}
