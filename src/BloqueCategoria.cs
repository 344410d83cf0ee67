using UnityEngine;

/// <summary>
/// Category block of the category list, filled in by ControladorCategorias from the server's data.
/// </summary>
public class BloqueCategoria : MonoBehaviour {

	public string id;
	public string nombre;
	public string puntaje;
	public int i;
	public int habilitada;

}
