/*
 * Builds a vertical list of category blocks from the category data held by RecuperarDatos on the
 * main camera. The player drags the list with one finger, lets it coast with decaying speed, or
 * taps a block to pick that category and start loading its questions. imprimirBloquesCategorias
 * lays the blocks out and then sets the scroll limits bottomY and topY, which Update clamps every
 * move against. cargarPreguntas animates the blocks away, destroys them, stores the choice in
 * GameManager and asks the camera for questions. botonApretado is shared by Update and
 * cargarPreguntas so that no new tap starts while a selection is running.
 */
using System.Collections;
using UnityEngine;

public class ControladorCategorias : MonoBehaviour {
		/**      VARIABLES      **/
		//Parametros para armado de categorias
		public GameObject referenciaBottom;
		bool botonApretado = false;
		GameObject cargando;
		GameObject botonPresionado;
		public GameObject contenedorMovible;
		public AudioClip sonido;
		GameObject[] bloquesCategoria;
		public Sprite[] extras = new Sprite[2];
		public Color[] coloresPorcentaje = new Color[2];
		GUIText titulo;
		//Parametros para mover bloques categorias
		int touchID;
		GameObject enlace;
		/// <summary>
		/// Until the layout coroutine finishes, bottomY and topY are both 0, so Update's range
		/// check lets the container move only if it sits exactly at world y 0.
		/// </summary>
		float altoContenedorCategorias;
		float topY;
		float bottomY;
	
		float posicionPrimerTouch=0;
		float ultimoToque = 0;
		float posicionContenedorCategorias=0;
		float velocidadContenedor = 0;
		float ultimaPosicion = 0;
		GameObject fondoNegro;
		//Medidas bloques categorias
		Vector3 medidasBloque;
		float posicionPrimerBloque=0;
	
		void Awake () {
			cargando = transform.FindChild ("CargandoCategorias").gameObject;
			titulo = transform.FindChild("tituloPresentacion").guiText;
		}
		
		void OnEnable () {
			if (GameManager.start == true) {
				botonApretado = false;
				Camera.main.SendMessage ("inicializar");
				Camera.main.SendMessage ("resetearBonus");
				// Returns the list to its starting offset when a new game begins, because bottomY
				// was measured from the container's position when the blocks were built.
				contenedorMovible.transform.localPosition= new Vector3(0, 4, 0);
			}
		}
	
		void inicializar () {
			GameObject[] categorias = GameObject.FindGameObjectsWithTag ("BloqueCategoria");
			this.transform.position = new Vector3 (ControladorCamara.POSICION_NIVELES, 0, 0);
			// Blocks are rebuilt only when no object tagged BloqueCategoria is found, for example
			// after cargarPreguntas has destroyed them; otherwise the existing list is reused and
			// the loading indicator is hidden.
			if (categorias.Length == 0) {
				mostrarCargando ();
				StartCoroutine (imprimirBloquesCategorias ());
			} else {
				ocultarCargando ();
			}
		}
	
		void Update () {
			if (Input.GetKey (KeyCode.Escape) && ControladorCamara.POSICION_ACTUAL == ControladorCamara.POSICION_NIVELES) {
				Camera.main.SendMessage ("cambiarCamara", ControladorCamara.POSICION_PRESENTACION);
			}
			float posicionContenedor = 0;
			float deltaPosicion=0;
			// Only a single touch scrolls or selects; with zero or several touches the else branch
			// keeps the list coasting.
			if (Input.touchCount == 1) {
				Touch t = Input.GetTouch (0);
				//Detectar comienzo de toque
				if (t.phase == TouchPhase.Began && botonApretado==false) { 
					RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (t.position), Vector3.zero);
					//Detectar si el toque pertenece a alguna categoria
					if (hit.collider) { 
						touchID = t.fingerId;
						enlace = hit.collider.gameObject;
					}
					// The drag is measured from where the finger and the container were when the
					// touch began, so the container follows the finger's total offset rather than
					// adding up per-frame steps.
					posicionPrimerTouch = Camera.main.ScreenToWorldPoint (t.position).y;	//posicion de la camara sobre el eje y
					posicionContenedorCategorias = contenedorMovible.transform.position.y;	//posicion del contenedor de las categorias sobre el eje y
				}
				//Detectar que el tochque se mueve
				if (t.phase == TouchPhase.Moved) {
					// Moving replaces the stored finger id with 1000, so unless the fingerId is
					// 1000, releasing after a drag fails the id check and is not taken as a tap.
					touchID = 1000;
					float posicion = Camera.main.ScreenToWorldPoint (t.position).y;
					deltaPosicion = (posicion - posicionPrimerTouch);
					if (contenedorMovible.transform.position.y >= bottomY && contenedorMovible.transform.position.y <= topY) {
						posicionContenedor = Mathf.Clamp (posicionContenedorCategorias + (deltaPosicion), bottomY, topY);
						contenedorMovible.transform.position = new Vector3 (contenedorMovible.transform.position.x, posicionContenedor, contenedorMovible.transform.position.z);
						// Speed is last frame's position minus this one, so dragging the list
						// upward gives a negative value.
						velocidadContenedor = ultimaPosicion - contenedorMovible.transform.position.y;
					} 
					//Detectar que el toque termina con el bloque
				} else if (t.phase == TouchPhase.Ended) {	
					//Detectar si el toque pertenece a alguna categoria
					RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (t.position), Vector3.zero);
					if (hit.collider) {
						// A tap counts only when the same finger is lifted over the same object it
						// pressed and that object is tagged BloqueCategoria.
						if (touchID == t.fingerId && enlace == hit.collider.gameObject && hit.collider.tag == "BloqueCategoria") {
							StartCoroutine (cargarPreguntas (enlace));
						}
					} 
				}
			} else {
				// Coasting caps speed at 0.6 units per frame either way, then moves it toward zero
				// by 0.4 units per second without crossing zero; a speed of 0.5 stops after 0.5 /
				// 0.4 = 1.25 seconds.
				if (velocidadContenedor != 0) {
					velocidadContenedor = Mathf.Clamp(velocidadContenedor, -0.6f, 0.6f);
					if(velocidadContenedor>0)
					{
						velocidadContenedor= velocidadContenedor-(0.4f*Time.deltaTime);
						velocidadContenedor = Mathf.Clamp (velocidadContenedor, 0, 100);
					
					}else if(velocidadContenedor <0)
					{
						
						velocidadContenedor= velocidadContenedor+(0.4f*Time.deltaTime);
						velocidadContenedor = Mathf.Clamp (velocidadContenedor, -100, 0);
					}
					if (contenedorMovible.transform.position.y >= bottomY && contenedorMovible.transform.position.y <= topY) {
						// Subtracting the speed continues the last drag direction, and the clamp
						// stops the list at its limits.
						posicionContenedor = Mathf.Clamp (contenedorMovible.transform.position.y - (velocidadContenedor), bottomY, topY);
						contenedorMovible.transform.position = new Vector3 (contenedorMovible.transform.position.x, posicionContenedor, contenedorMovible.transform.position.z);
					}
				}
			}
			// Recorded every frame so the next Moved frame can compute the release speed.
			ultimaPosicion= contenedorMovible.transform.position.y;
		}
	
		IEnumerator imprimirBloquesCategorias () {
			ocultarCargando ();
			var categorias = Camera.main.GetComponent<RecuperarDatos> ().categorias;
			float separacionEntreBloques = 0.1f;
			
			// A temporary instance is used only to measure the sprite bounds; every block is laid
			// out with these same measurements.
			GameObject referencia = Instantiate (Resources.Load ("BloqueCategoria")) as GameObject;
			medidasBloque = referencia.GetComponent<SpriteRenderer>().bounds.size; //Obtengo las dimensiones del objeto
			Destroy (referencia);
			int i = 0;
			bloquesCategoria = new GameObject[categorias.Count];
			Transform padre = contenedorMovible.transform;
			// With blocks 1.5 units tall and 4 categories the list height is (1.5 + 0.1) * 4 =
			// 6.4.
			altoContenedorCategorias = (medidasBloque.y + separacionEntreBloques) * categorias.Count;
			foreach (IDictionary categoria in categorias) {
				int habilitada = 1;
				bloquesCategoria [i] = Instantiate (Resources.Load ("BloqueCategoria")) as GameObject;
				if (i == 0) {
					habilitada = 1;
					// The first block's centre sits half a block below the container origin, and
					// each later block is one height plus gap lower: with height 1.5, block 2 sits
					// at -0.75 - 3.2 = -3.95.
					posicionPrimerBloque = 0 - (medidasBloque.y / 2);
				}
				bloquesCategoria [i].transform.parent = padre;//Seteo el contenedor como padre de los bloques
				bloquesCategoria [i].transform.localPosition = new Vector2 (0, posicionPrimerBloque - (medidasBloque.y + separacionEntreBloques) * i); //calculo la posicion de cada bloque con respecto al primer bloque		
				bloquesCategoria [i].AddComponent<BloqueCategoria> ();
				// Each category dictionary must provide id, nombre and puntaje_preguntas; the
				// index is kept so the chosen category can be found again later.
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().id = categoria ["id"].ToString ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().nombre = categoria ["nombre"].ToString ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().puntaje = categoria ["puntaje_preguntas"].ToString ();
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().i = i;
				bloquesCategoria [i].GetComponent<BloqueCategoria> ().habilitada = habilitada;
				GameObject texto = bloquesCategoria [i].transform.FindChild ("Nombre").gameObject;
				texto.renderer.sortingLayerName = "Presentacion";
				texto.renderer.sortingOrder = 5;
				texto.GetComponent<TextMesh> ().text = categoria ["nombre"].ToString ();
	
				GameObject textoPorcentaje = bloquesCategoria [i].transform.FindChild ("porcentajeCategoria").gameObject;
				GameObject fondoBlanco = bloquesCategoria [i].transform.FindChild ("fondoBlancoStats").gameObject;
				GameObject fondoVariable = fondoBlanco.transform.FindChild ("fondoVariableStats").gameObject;
				GameObject extra = bloquesCategoria [i].transform.FindChild ("Extra").gameObject;
				string nombreCat = categoria ["nombre"].ToString ();
				// Names longer than 15 characters get font size 30 so they fit on the block.
				if (nombreCat.Length > 15) {
					texto.GetComponent<TextMesh> ().fontSize = 30;
				}
				if (habilitada == 0) {
					bloquesCategoria [i].transform.FindChild ("Candado").gameObject.SetActive (true);
					textoPorcentaje.SetActive (false);
					fondoBlanco.SetActive (false);
					extra.SetActive (false);
					texto.transform.localPosition = Vector3.zero;
				} else {
					bloquesCategoria [i].transform.FindChild ("Candado").gameObject.SetActive (false);
					// The stored percentage is read per category id and compared with
					// GameManager.PORCENTAJE_REQUERIDO to pick the first or second sprite and
					// colour.
					int porcentaje = PlayerPrefs.GetInt ("porcentaje_categoria_" + categoria ["id"].ToString ());
					if (porcentaje >= GameManager.PORCENTAJE_REQUERIDO) {
						extra.GetComponent<SpriteRenderer> ().sprite = extras [0];
						fondoVariable.GetComponent<SpriteRenderer> ().color = coloresPorcentaje [0];
					} else {
						extra.GetComponent<SpriteRenderer> ().sprite = extras [1];
						fondoVariable.GetComponent<SpriteRenderer> ().color = coloresPorcentaje [1];
					}
					textoPorcentaje.GetComponent<TextMesh> ().text = porcentaje + "%";
					Vector3 medidaFondoBarra = fondoVariable.transform.localScale;
					float anchoBarra = medidaFondoBarra.x;
					// The bar is scaled in proportion to the percentage: a localScale.x of 2 at
					// 40% becomes 0.8.
					float nuevoAncho = (porcentaje * anchoBarra) / 100;
					fondoVariable.transform.localScale = new Vector3 (nuevoAncho, fondoVariable.transform.localScale.y, 0);
				}
				// Waiting half of the entry animation's length between blocks makes them appear
				// one after another, each with a sound.
				yield return new WaitForSeconds (bloquesCategoria [i].animation ["bloqueCategoria"].length / 2);
				ReproducirSonido.sonido (sonido, transform.position);
				i++;
			}
			bottomY = contenedorMovible.transform.position.y;
			// Distance the container sits above the referenciaBottom marker, used in the topY
			// limit below.
			float distanciaBottom = padre.position.y - referenciaBottom.transform.position.y;
			// The top limit is the start height plus the list height minus the distance from the
			// container down to the bottom marker, so the last block can scroll up to that marker.
			topY = bottomY + altoContenedorCategorias - distanciaBottom;
		}
		IEnumerator cargarPreguntas (GameObject o) {
			// botonApretado is set straight away so taps made during the waits below are ignored.
			if (o.GetComponent<BloqueCategoria> ().habilitada == 1 && botonApretado == false) {
				ReproducirSonido.sonido (sonido, transform.position);
				botonApretado = true;
				botonPresionado = o;
				string categoria = o.GetComponent<BloqueCategoria> ().id;
				string nombreCategoria = o.GetComponent<BloqueCategoria> ().nombre;
				GameManager.puntajePregunta = botonPresionado.GetComponent<BloqueCategoria> ().puntaje; //Cargo el puntaje de cada pregunta para esta categoría
				GameManager.indiceCategoria = botonPresionado.GetComponent<BloqueCategoria> ().i;	//guardo el indice de la categoria presionada para luego actualizarla
				botonPresionado.animation.Play ("boton"); //Animacion para animar boton
				yield return new WaitForSeconds (botonPresionado.animation ["boton"].length);		//espera a que termine la anim del boton.
				// Each block plays its entry clip backward from the last frame at double speed,
				// which takes half the clip length, and is destroyed once that wait ends.
				foreach (GameObject bc in bloquesCategoria) {//Uno por todos los bloques de categorias
					bc.animation ["bloqueCategoria"].speed = -2; //reproduzco a la inversa
					bc.animation ["bloqueCategoria"].normalizedTime = 1; //Comienzo en el ultimo frame		
					bc.animation.Play ("bloqueCategoria");
					yield return new WaitForSeconds (bc.animation ["bloqueCategoria"].length / 2);
					Destroy (bc);
				}
				GameManager.categoriaActual = categoria;
				GameManager.nombreCategoriaActual = nombreCategoria;
				Camera.main.SendMessage ("getPreguntas"); //Traigo las preguntas de acuerdo a la categoria elegida.
				// The loading indicator stays visible after the list is gone until another call
				// hides it.
				botonApretado = false;
				mostrarCargando ();
			}
		}
		
		void comenzarJuego () {
			Camera.main.SendMessage ("cambiarCamara", ControladorCamara.POSICION_JUEGO);
		}
	
		void mostrarCargando () {
			cargando.SetActive (true);
			titulo.text = "Por favor espere...";
		}
	
		void ocultarCargando () {
			cargando.SetActive (false);
			titulo.text = "Seleccione el nivel";
		}
}
