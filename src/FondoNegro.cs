/*
 * Shows a black overlay stretched over the camera view at the camera's current x and plays its
 * animation. cerrar plays the fondoNegro clip backward, and destruir removes the object only after
 * cerrar has set reversa.
 */
using UnityEngine;

public class FondoNegro : MonoBehaviour {

	void Start () {

		ResizeSpriteToScreen();

		mostrar();
	
	}

	private bool reversa;

	void ResizeSpriteToScreen () {

		// Scale is reset first so the measured bounds are the sprite's unit-scale size.
		this.transform.localScale = new Vector3(1,1,1);
		
		float width = renderer.bounds.size.x;
		float height = renderer.bounds.size.y;
		
		// calculate unity world length/height of camera view
		
		float worldScreenHeight = Camera.main.orthographicSize * 2f;
		// Example: orthographicSize 5 gives height 10; on a 1920x1080 screen the width is
		// 10/1080*1920 ≈ 17.78, so a 2x2 sprite gets scale (8.89, 5).
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		
		// rescale the gameobject
		
		transform.localScale = new Vector3(worldScreenWidth / width, worldScreenHeight / height, 1);
		
		// reposition 
		
		transform.position = new Vector3(ControladorCamara.POSICION_ACTUAL,0f,0f);
		

	}

	void mostrar(){

		animation.Play ();

	}
	
	public void cerrar(){

		reversa = true;

		animation["fondoNegro"].normalizedTime = 1;
		animation["fondoNegro"].speed = -1;
		animation.Play("fondoNegro");
		
	}

	public void destruir(){

		if(this.reversa){
			Destroy(this.gameObject);
		}

	}




}
