using UnityEngine;

/// <summary>
/// Slides the camera along x between menu screens and turns on only the module for the target
/// screen.
/// </summary>
public class ControladorCamara : MonoBehaviour {
		
		//definimos las posiciones de la camara
		public const int POSICION_APPS = -10;
		public const int POSICION_PRESENTACION = 0;
		public const int POSICION_NIVELES = 10;
		public const int POSICION_JUEGO = 20;
		
		//declaramos los modulos
		public GameObject moduloPresentacion;
		public GameObject moduloCategorias;
		public GameObject moduloJuego;
		public GameObject moduloApps;
		
		public GameObject fondo;
		public GameObject fondoJugar;
		public Color negro;
		public Color blanco;
		
		
		//variable estatica de la posicion
		public static int POSICION_ACTUAL = POSICION_PRESENTACION;
		
		//variables para cambiar de posicion la camara
		private bool cambiarPosicion;
		private float posXActual;
		private float posXDestino;
		private float t;
		private float velocidadCamara;
		
		//clase para llamar a plugin nativo de android
		private AndroidJavaClass androidClass;
		
		void Awake(){
			
			//seteamos los tamanios de letras antes de que renderice la primer escena
			GameManager.checkFontSize();
			
			//seteamos la variable de posicion
			POSICION_ACTUAL = POSICION_PRESENTACION;
			
			//desactivamos todos los modulos excepto el de presentacion
			moduloCategorias.SetActive(false);
			moduloJuego.SetActive(false);
			moduloApps.SetActive(false);
			
			//desactivamos los fondos del juego por q jugar despues de presentacion es el primer modulo
			fondoJugar.SetActive(false);
		}
		
		void Start () {
			cambiarPosicion = false;
			
			// t rises by 3 per second, so a move takes about a third of a second whatever the
			// distance.
			velocidadCamara = 3f;
			t = 0f;
			
			//el juego se inicio
			GameManager.start = true;
		
		}
		
		void Update () {
			//controlamos si se pidio cambiar de posicion la camara
			if(cambiarPosicion == true){
				//realizamos una interpolacion lineal entre la posicion actual y la de destino 
				//la variable t realiza el paso de uno a otro. al matener fija osicionDestino, la posicion actual se acerca a la misma
				
				float posX = Mathf.Lerp(posXActual,posXDestino,t);
				
				//elejimos la velocidad y con el tiempo vamos acercandonos al destino
				t += velocidadCamara * Time.deltaTime;
				
				//seteamos la posicion de la camara
				transform.position = new Vector3(posX,transform.position.y,transform.position.z);
				
				//una vez que cambiamos la posicion realizamos un control para saber cuando dejar de mover la camara
				if(t >= 1){
					// Snaps to the exact target because t usually passes 1 between frames.
					transform.position = new Vector3(posXDestino,transform.position.y,transform.position.z);
					cambiarPosicion = false;
					t = 0f;
				}
			}
		}//fin del metodo update
	
		//cambiamos la posicion de la camara
		public void cambiarCamara(int posicion){
			// The general background is restored here; only the game screen swaps it back below.
			fondoJugar.SetActive(false);
			fondo.SetActive(true);
			
			
			cambiarPosicion = true;
			posXActual = transform.position.x;
			// posXActual is read at call time, so a call during a move starts from wherever the
			// camera is then.
			posXDestino = posicion;
			
			//seteamos la posicion estatica de la camara con la proporcionada al metodo
			POSICION_ACTUAL = posicion;
			
			//desactivamos primero todos los modulos
			desactivarModulos();
			
			//y despues activamos el correspondiente
			if(posicion == POSICION_PRESENTACION){
				moduloPresentacion.SetActive(true);
			}else if(posicion == POSICION_NIVELES){
				moduloCategorias.SetActive(true);
			}else if(posicion == POSICION_JUEGO){
				moduloJuego.SetActive(true);
				
				//como el juego se encuentra detras para parallaxear, activamos un fondo necesario y desactivamos el general
				fondoJugar.SetActive(true);
				fondo.SetActive(false);
			}else if(posicion == POSICION_APPS){
				moduloApps.SetActive(true);
			}
		}
		
		//metodo para desactivar todos los modulos
		public void desactivarModulos(){
			moduloPresentacion.SetActive(false);
			moduloCategorias.SetActive(false);
			moduloJuego.SetActive(false);
			moduloApps.SetActive(false);
		}
		
		public void oscurecerFondos(bool fondo_z){

			//encontramos el fondo y los fondos parallax
			GameObject f = transform.FindChild ("fondo").gameObject;
			f.GetComponent<SpriteRenderer>().color = negro; 
			
			// The "fondo-z" background is darkened and raised to "SuperGUI" only when asked;
			// aclararFondos always resets it to "Background".
			if(fondo_z){
				GameObject fz = transform.FindChild ("fondo-z").gameObject;
				fz.GetComponent<SpriteRenderer>().color = negro;
				fz.renderer.sortingLayerName = "SuperGUI";
			}
		}
		
		public void aclararFondos(){
			//encontramos el fondo y los fondos parallax
			GameObject f = transform.FindChild ("fondo").gameObject;
			f.GetComponent<SpriteRenderer>().color = blanco;
			
			GameObject fz = transform.FindChild ("fondo-z").gameObject;
			fz.GetComponent<SpriteRenderer>().color = blanco;
			//agregamos la layer adecuada 
			fz.renderer.sortingLayerName = "Background";
		}
}
