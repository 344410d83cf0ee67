using System.Collections;
using UnityEngine;

/// <summary>
/// More games screen: asks the camera for the promoted apps, lists them with their names and
/// thumbnails, opens an app's store address when tapped and returns to the title on the back key.
/// </summary>
public class ControladorApps : MonoBehaviour {
		IList apps;
		GameObject[] bloquesApps;
		float separacionEntreBloques = 0.1f;

		void OnEnable () {
			if (GameManager.start == true) {
				Camera.main.SendMessage ("getApps");
			}
		}

		void inicializar () {
			apps = Camera.main.GetComponent<RecuperarDatos> ().apps;
			Texture2D[] thumbs = Camera.main.GetComponent<RecuperarDatos> ().thumbsApps;
			bloquesApps = new GameObject[apps.Count];
			int i = 0;
			foreach (IDictionary app in apps) {
				bloquesApps [i] = Instantiate (Resources.Load ("BloqueApp")) as GameObject;
				float altoBloque = bloquesApps [i].GetComponent<SpriteRenderer> ().bounds.size.y + separacionEntreBloques;
				bloquesApps [i].transform.parent = transform;
				bloquesApps [i].transform.localPosition = new Vector2 (0, 3 - altoBloque * i);
				bloquesApps [i].transform.FindChild ("Nombre").GetComponent<TextMesh> ().text = app ["nombre"].ToString ();
				Texture2D t = thumbs [i];
				if (t != null) {
					bloquesApps [i].transform.FindChild ("Thumb").GetComponent<SpriteRenderer> ().sprite = Sprite.Create (t, new Rect (0, 0, t.width, t.height), Vector2.zero, 100f);
				}
				i++;
			}
		}

		void Update () {
			if (Input.GetKey (KeyCode.Escape)) {
				Camera.main.SendMessage ("cambiarCamara", ControladorCamara.POSICION_PRESENTACION);
			}
			if (Input.touchCount == 1 && bloquesApps != null) {
				Touch t = Input.GetTouch (0);
				RaycastHit2D hit = Physics2D.Raycast (Camera.main.ScreenToWorldPoint (t.position), Vector2.zero);
				int i = hit.collider ? System.Array.IndexOf (bloquesApps, hit.collider.gameObject) : -1;
				if (t.phase == TouchPhase.Began && i >= 0) {
					//application.openurl esta dentro de un trycatch porque si no tiene conexion -error- sale del juego
					try{
						Application.OpenURL (((IDictionary) apps [i]) ["url"].ToString ());
					}catch (UnityException){}
				}
			}
		}
}
