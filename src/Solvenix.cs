/*
 * iniciar loads the scene named Main, replacing the current scene.
 */
using UnityEngine;

public class Solvenix : MonoBehaviour {

	void iniciar(){
	
		Application.LoadLevel("Main");
		
	}
}
