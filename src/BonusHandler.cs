using UnityEngine;
using System.Collections;

/// <summary>
/// Bonus and BonusMega sign: it goes away after ControladorBonus.DURACION_BONUS seconds.
/// </summary>
public class BonusHandler : MonoBehaviour {

	IEnumerator Start () {
		yield return new WaitForSeconds(ControladorBonus.DURACION_BONUS);
		Destroy(gameObject);
	}

}
