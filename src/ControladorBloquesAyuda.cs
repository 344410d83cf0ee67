using UnityEngine;
using System.Collections;

/// <summary>
/// Reads single taps on help tiles and runs the matching help; only one help runs at a time until
/// autorizarBoton re-enables the tiles.
/// </summary>
public class ControladorBloquesAyuda : MonoBehaviour {
		
		//control de sonidos
		public AudioClip sonidoError;
		public AudioClip sonidoAyuda;
		
		private GameObject circulo;
		
		//bloque de texto con las pistas
		private GameObject bloquePista;
		private GameObject textoPista;
		
		//bloque madre de ayudas
		private GameObject ayudas;
		
		//modulo de juego
		private GameObject moduloJuego;
		
		//control de los botones de cada ayuda
		private bool botonAutorizado;
		private bool habilitado;
		private string tipoAyuda;
		
		
		void Awake(){
			//encontramos los modulos
			bloquePista = GameObject.Find("BloqueTextoPista");
			ayudas = GameObject.Find("Ayudas");

			//seteamos los modulos atras del magico texto
			textoPista = bloquePista.transform.FindChild("TextoPista").gameObject;

			moduloJuego = GameObject.Find("Juego");

			//ocultamos el bloque de pistas
			bloquePista.SetActive(false);
		}
	
		void Start () {
			botonAutorizado = true;
		}
		
		void Update () {
			
			// BOTON TOUCH
			// verificamos si existe un toque en la pantalla
			if(Input.touchCount == 1)
			{
				Touch myTouch = Input.GetTouch(0);
				
				//realizamos una ray desde la camara hasta la posicion del touch, controlando si este pego en algun boton y que click no esta deshabilitado
				RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(myTouch.position), Vector2.zero);
				
				if (hit.collider && GameManager.clickHabilitado == true) 
				{	
					//llamamos al gameobject que encontro la ray
					GameObject boton = hit.collider.gameObject;
					
					//control para que no se ejecute cuando suelta el boton o se mueve
					if(myTouch.phase == TouchPhase.Began && botonAutorizado == true){					
						//switch de botones segun tag y nombre
						switch (boton.tag){
						//si se pulsa una ayuda en el juego
						case "BloqueAyuda":
							if(GameManager.jugando == true){
								accionarAyuda(boton);
							}
							break;
							
						}
					}
				}
			}
			
			
		}
		
		void accionarAyuda(GameObject bloque){
			//chequeamos si la ayuda se encuentra habilitada o no
			bloque.SendMessage("checkearHabilitado");
			// The SendMessage call runs first so that habilitado is fresh before it is read here.
			habilitado = bloque.GetComponent<BloqueAyuda>().habilitado;
			tipoAyuda = bloque.GetComponent<BloqueAyuda>().tipoAyuda;
			
			
			
			// A disabled tile plays the error sound; an enabled tile while another help is running
			// does nothing.
			if(habilitado == true && botonAutorizado == true){
				
				//reproducimos el sonido de la ayuda
				ReproducirSonido.sonido(sonidoAyuda,transform.position);
			
				//ejecutamos la animacion al pulsar el boton
				bloque.transform.FindChild("fondoAyuda").gameObject.animation.Play();
				
				// Blocks further helps until the "Ayudas" object sends autorizarBoton back; this
				// class only sends it from ocultarPista.
				botonAutorizado = false;
			
				//casteamos la propiedad  tipoAyuda que define que ayuda se debe ejecutar
				switch(tipoAyuda){
					// These strings must match BloqueAyuda.tipoAyuda exactly; an unknown value
					// plays the sound and blocks tiles with no help run.
					case "Pistas":
						mostrarPista(bloque);
						break;
					case "50/50":
						StartCoroutine(ejecutar50(bloque));
						break;
					case "Comodin":
						ejecutarComodin(bloque);
						break; 				
				}	
			}else if(habilitado == false){
				//si no se puede usar la ayuda por falta de cuctus, reproducimos un sonido informativo
				ReproducirSonido.sonido(sonidoError,transform.position);
			}
			
			
		}//fin del metodo accionarAyuda
		

		//metodo que activa la  pista
		void mostrarPista(GameObject b){
			
			//controlamos si tenemos pistas para ejecutar
			if(GameManager.ayudaPista > 0){
				//de ser true restamos uno 
				GameManager.ayudaPista--;
				
				//activamos el modulo que contiene la pista
				bloquePista.SetActive(true);
				
				//seteamos el texto para mostrar
				textoPista.guiText.text = GameManager.pista;
				
				//ejecutamos la animacion
				bloquePista.animation["bloquePista"].speed = 1f;
				// Resets to the start so the animation replays forward even after a reverse run
				// left it at the end.
				bloquePista.animation["bloquePista"].normalizedTime = 0f;
				bloquePista.animation.Play("bloquePista");
				
				//actualizamos los sprites y textos de las ayudas
				b.SendMessage("checkearHabilitado");
				b.SendMessage("actualizarNumero");
			}	
		}
		
		//metodo para ocultar pista con animacion
		IEnumerator ocultarPista(){
			
			//guarramos el texto
			textoPista.guiText.text = "";
			
			//hacemos la animacion en reversa
			bloquePista.animation["bloquePista"].speed = -1f;
			// Speed -1 starting from normalizedTime 1 plays the clip backwards, closing the hint
			// block.
			bloquePista.animation["bloquePista"].normalizedTime = 1f;
			bloquePista.animation.Play("bloquePista");
			
			// Tiles are authorised again and the block hidden only after the reverse animation has
			// had its full length.
			yield return new  WaitForSeconds(bloquePista.animation["bloquePista"].length);
			
			//autorizamos el click para el siguiente bloque de ayuda
			ayudas.SendMessage("autorizarBoton");
			
			//ocultamos el modulo
			bloquePista.SetActive(false);
			
		}
		
		
		//metodo de ayuda 50/50
		IEnumerator ejecutar50(GameObject b){
			//controlamos que tengamos ayudas
			if(GameManager.ayuda50 >0){
				
				//encontramos los bloques de respuesas
				GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
				
				//array para guardar los bloques que se eliminaran
				GameObject[] eliminar = new GameObject[2];
				
				//comprobamos que exita por lo menos un bloque de respuestas
				if(bloques.Length > 0){
			
					//array que contendra las respuestas incorrectas
					GameObject[] incorrectas = new GameObject[bloques.Length - 1];
					// Assumes exactly one block holds the right answer; if none does, the array of
					// Length - 1 overflows on the last wrong block.
					int i = 0;
					//encontramos las opciones no repetidas
					foreach(GameObject o in bloques){
						if(o.GetComponent<BloqueRespuesta>().textoRespuesta != GameManager.respuestaCorrecta){
							incorrectas[i] = o;
							i++;
						}
					}
			
					//randomizamos la eliminacion de los bloques
					int ran1 = Random.Range(0,incorrectas.Length);
					// Needs at least two wrong answers, otherwise the loop below never ends; with
					// 4 blocks ran1 and ran2 fall in 0..2.
					int ran2 = ran1;
			
					//controlamos que no sean el mismo
					while(ran2 == ran1){
							ran2 = Random.Range(0,incorrectas.Length);	
					}
					
					//agregamos los bloques
					eliminar[0] = incorrectas[ran1];
					eliminar[1] = incorrectas[ran2];
			
					//ocultamos y eliminamos los seleccionados
					foreach(GameObject e in eliminar){	
						//quitamos el texto
						e.transform.FindChild ("Opcion").guiText.text = "";
						
						//hacemos la animacion en reversa
						e.animation["bloqueRespuesta"].speed = -1f;
						e.animation["bloqueRespuesta"].normalizedTime = 1f;
						e.animation.Play("bloqueRespuesta");
						
						// The two blocks fade one after the other, so the whole help takes twice
						// the animation length.
						yield return new  WaitForSeconds(e.animation["bloqueRespuesta"].length);
						
						//eliminamos el bloque
						Destroy(e);
					}
			
					//sacamos una ayuda
					GameManager.ayuda50--;
					
					//actualizamos los sprites y textos de las ayudas
					b.SendMessage("checkearHabilitado");
					b.SendMessage("actualizarNumero");
				}//fin del if
			}//fin if control de ayudas
			
			// Keeps the method an iterator even when no help is available and nothing is yielded
			// above.
			yield return null;
		}//fin del metodo ejecutar50	
		

		//metodo que ejecuta la ayuda Comodin que marca la respuesta correcta
		void ejecutarComodin(GameObject b){
			//controlamos que haya ayuda comodin
			if(GameManager.ayudaComodin >0){
				
				GameObject[] bloques = GameObject.FindGameObjectsWithTag("BloqueRespuesta");
				
				//comprobamos que exita por lo menos un bloque de respuestas
				if(bloques.Length > 0){
					// The count is only taken and the tile updated when a block matches the right
					// answer, and then only once thanks to the break.
					foreach(GameObject o in bloques){
						//buscamos el bloque con la respuesta correcta
						if(o.GetComponent<BloqueRespuesta>().textoRespuesta == GameManager.respuestaCorrecta){
							//llamamos el metodo boton del juego pasandole el objeto que encontramos
							moduloJuego.SendMessage("boton",o);
							//restamos la ayuda
							GameManager.ayudaComodin--;
			
							//actualizamos los sprites y textos de las ayudas
							b.SendMessage("checkearHabilitado");
							b.SendMessage("actualizarNumero");
							break;
						}
					}
				}
			}	
		}//fin del metodo ejecutarComodin
		
		void autorizarBoton(){
			//autorizamos el boton
			botonAutorizado = true;
		}
	
}
