using UnityEngine;

/// <summary>
/// Gives coins when the streak counter reaches 5 and again at 10; each bonus fires once until
/// resetearBonus.
/// </summary>
public class ControladorBonus : MonoBehaviour {
		
		//definimos la cantidad de oportunidades of bonus
		public const int CANTIDAD_BONUS_SIMPLE = 5;
		public const int CANTIDAD_BONUS_MEGA = 10;
			
			public const int DURACION_BONUS = 3;
			
		//contador de bonus
		public static int contador;
		
		public static int puntajeBonusSimple;
		public static int puntajeBonusMega;
		
		public Vector3 posicionBonus;
		
		//gameobject del modulo de juego
		public GameObject moduloJuego;
		
		//booleanos para controlar que bonus mostrar
		private bool bonusSimple;
		private bool bonusMega;
		
		//Bonus Handler
		private BonusHandler bh;
		
		// Use this for initialization
		void Start () {
			resetearBonus();
		}
		
		// Update is called once per frame
		void Update () {
			//mostramos el bonus si hay contador
			if(contador == CANTIDAD_BONUS_SIMPLE && bonusSimple == false){
				bonusSimple = true;
				mostrarBonus();
			}else if(contador == CANTIDAD_BONUS_MEGA && bonusMega == false){
				bonusMega = true;
				mostrarBonusMega();
			}
		}//fin del update
	
		//metodo que rstea el bonus
		public void resetearBonus(){
			bonusSimple = false;
			bonusMega = false;
		}
		
		void mostrarBonus(){	
			setPuntajes();
			
			//agregamos el bonus
			GameManager.monedas += puntajeBonusSimple;

			//mostramos el paquete de bonus
			Instantiate(Resources.Load("Bonus"),posicionBonus,Quaternion.identity);
			
			//ocultamos las respuestas
			moduloJuego.SendMessage("ocultarRespuestas");
		}
		
		void mostrarBonusMega(){
			setPuntajes();
			
			//agregamos el bonus
			GameManager.monedas += puntajeBonusMega;
			
			//mostramos el paquete de bonus
			Instantiate(Resources.Load("BonusMega"),posicionBonus,Quaternion.identity);
			
			//ocultamos las respuestas
			moduloJuego.SendMessage("ocultarRespuestas");
		}
		
		
		void setPuntajes(){
			// puntajePregunta is a string; a non-number throws here. For example "20" gives 100
			// simple and 200 mega coins.
			puntajeBonusSimple = int.Parse(GameManager.puntajePregunta)*CANTIDAD_BONUS_SIMPLE;
			
			
			puntajeBonusMega = int.Parse(GameManager.puntajePregunta)*CANTIDAD_BONUS_MEGA;
		}
	
}
