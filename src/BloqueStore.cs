using UnityEngine;

/// <summary>
/// Store offer: cantidad helps of the kind tipo for precio coins; ControladorStore sets habilitado
/// while the coins cover the price.
/// </summary>
public class BloqueStore : MonoBehaviour {

	public int precio;
	public int cantidad;
	public string tipo;
	public bool habilitado;

}
