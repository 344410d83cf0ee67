using UnityEngine;

/// <summary>
/// Answer block of a question; ControladorJuego sets its text and compares it with the right answer.
/// </summary>
public class BloqueRespuesta : MonoBehaviour {

	public string textoRespuesta;

}
