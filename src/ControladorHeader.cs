/*
 * Keeps the game header in step with GameManager: the score and question counter texts refresh
 * when the static values change, and a countdown runs while a question is being played. When the
 * countdown shows zero it sets GameManager.tiempoRespuesta to 0, which stops further ticks, and
 * sends tiempoCompleto to the parent object.
 */
using UnityEngine;

public class ControladorHeader : MonoBehaviour {
	
		public static float contadorActual ;
		int puntajeActual;
		int numeroPreguntaActual;
		public GameObject puntaje;
		public GameObject preguntasRealizadas;
		public GameObject contador;
		
		//Referencias
		GUIText textoPuntaje;
		GameObject moduloJuego;
		
		
		void Awake () {
			moduloJuego = transform.parent.gameObject;
		}
		
		//Se ejecuta cada vez que el script s ehabilita.
		void OnEnable () {
			if(GameManager.start==true){
				puntajeActual=PlayerPrefs.GetInt("puntaje");
				numeroPreguntaActual = 0;
				textoPuntaje=puntaje.guiText;
				textoPuntaje.text = GameManager.puntaje+" pts";
				contadorActual = GameManager.tiempoRespuesta;
			}
		}
		
		void Update () {
			if(GameManager.puntaje!=puntajeActual)
			{
				textoPuntaje.text = GameManager.puntaje+" pts";
				puntajeActual=GameManager.puntaje;
			}
			if(GameManager.numeroPregunta!=numeroPreguntaActual)
			{
				preguntasRealizadas.guiText.text = GameManager.numeroPregunta+"/"+GameManager.PREGUNTAS_POR_RONDA;
			}
			
			if(GameManager.jugando==true && GameManager.tiempoRespuesta>0){
				contadorActual-=Time.deltaTime;
				// Truncation means a 10-second limit shows 9 as soon as ticking starts, and time
				// runs out once less than one second remains.
				int segundos = (int)Mathf.Clamp(contadorActual, 0, GameManager.tiempoRespuesta);
				contador.guiText.text = segundos.ToString();
				if(segundos==0){
					GameManager.tiempoRespuesta = 0; 
					moduloJuego.SendMessage("tiempoCompleto");
				}
			}
		}
	
		public void resetearContador () {
			contador.guiText.text = string.Empty;
		}
}
