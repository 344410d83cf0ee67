using UnityEngine;

/// <summary>
/// Help tile of the round: enabled while GameManager holds helps of its kind, with the count shown on
/// its Numero text.
/// </summary>
public class BloqueAyuda : MonoBehaviour {

	public bool habilitado;
	public string tipoAyuda;

	void OnEnable () {
		checkearHabilitado();
		actualizarNumero();
	}

	int cantidad () {
		switch(tipoAyuda){
			case "Pistas":
				return GameManager.ayudaPista;
			case "50/50":
				return GameManager.ayuda50;
			case "Comodin":
				return GameManager.ayudaComodin;
		}
		return 0;
	}

	public void checkearHabilitado () {
		habilitado = cantidad() > 0;
	}

	public void actualizarNumero () {
		transform.FindChild("Numero").GetComponent<TextMesh>().text = cantidad().ToString();
	}

}
