using UnityEngine;
using System.Collections;

/// <summary>
/// Message shown to the player for GameManager.DURACION_CARTEL seconds from the Alerta prefab.
/// </summary>
public class Alerta : MonoBehaviour {

	public static void mostrarAlerta (string texto) {
		GameObject alerta = Instantiate(Resources.Load("Alerta")) as GameObject;
		alerta.GetComponent<TextMesh>().text = texto;
	}

	IEnumerator Start () {
		yield return new WaitForSeconds(GameManager.DURACION_CARTEL);
		Destroy(gameObject);
	}

}
