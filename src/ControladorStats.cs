using UnityEngine;
using System.Collections;

/// <summary>
/// End of round popup: shows the round's right answers, its percentage, score and coins, saves them
/// with the helps, and its button takes the player back as volverCategorias does.
/// </summary>
public class ControladorStats : MonoBehaviour {

	public AudioClip sonidoGenerico;
	private bool botonApretado;

	void Start () {
		botonApretado = false;

		int porcentaje = GameManager.respuestasCorrectas * 100 / GameManager.PREGUNTAS_POR_RONDA;

		PlayerPrefs.SetInt("porcentaje_categoria_" + GameManager.categoriaActual, porcentaje);
		GameManager.guardarPuntaje();
		ControladorStore.guardarAyudas();

		transform.FindChild("Resultado").GetComponent<TextMesh>().text = "Correctas: " + GameManager.respuestasCorrectas + "/" + GameManager.PREGUNTAS_POR_RONDA
			+ "\n" + porcentaje + "%\nPuntaje: " + GameManager.puntaje + "\nMonedas: " + GameManager.monedas;
	}

	void Update () {

		if(Input.touchCount == 1){

			Touch t = Input.GetTouch(0);

			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(t.position),Vector2.zero);

			if(hit.collider && hit.collider.name == "CerrarStats" && t.phase == TouchPhase.Began && !botonApretado){
				StartCoroutine(cerrarStats(hit.collider.gameObject));
			}

		}

	}

	IEnumerator cerrarStats(GameObject o){

		botonApretado = true;

		ReproducirSonido.sonido(sonidoGenerico, transform.position);

		o.animation.Play("boton");
		yield return new WaitForSeconds(o.animation["boton"].length);

		GameObject.Find("Juego").SendMessage("volverCategorias");

		Destroy(this.gameObject);

	}

}
