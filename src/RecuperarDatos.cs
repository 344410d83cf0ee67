/*
 * Downloads categories, questions with their images, and app listings from the web server as JSON,
 * and caches the lists on this component. Each request sets check and startTime. Update acts as a
 * watchdog: if 60 seconds pass or error is set while check is true, it spawns the Error prefab at
 * the camera's current x, stops this component's coroutines and drops the cached lists, so the
 * next inicializar fetches again. Successful results go to moduloCategorias or moduloApps by
 * message.
 */
using UnityEngine;
using System.Collections;

public class RecuperarDatos : MonoBehaviour {

	public IList categorias;
	public IList preguntas;
	public IList apps;
	[HideInInspector]
	public Texture2D[] imagenes;
	[HideInInspector]
	public Texture2D[] thumbsApps;

	public GameObject moduloCategorias;
	public GameObject moduloApps;
	
	private float startTime;
	private float timeout = 60f;
	
	bool check;
	bool error;
	
	void Update () {
		
		if(check){

			if(Time.time > startTime+timeout || error){
				Instantiate(Resources.Load("Error"), new Vector3(ControladorCamara.POSICION_ACTUAL,-2,0f), Quaternion.identity);
				check = false;
				error = false;
				StopAllCoroutines();
				categorias = null;
				preguntas = null;
				apps = null;
			}

		}
		
	}
	
	void inicializar () {

		check = false;
		startTime = Time.time;
		error = false;
		
		// Categories are fetched once; later calls reuse the cached list unless a failure cleared
		// it.
		if(categorias == null){
			StartCoroutine (getCategorias());
		}else{
			moduloCategorias.SendMessage("inicializar");
		}
		
	}
	
	IEnumerator getCategorias(){
		print ("Obteniendo categorias");
		check = true;
		startTime = Time.time;
		
		WWW www = new WWW(GameManager.urlWebServer + "request/categorias");
		yield return www;
		
		// A literal response body of false is treated like a transport error.
		if(!string.IsNullOrEmpty(www.error) || www.text == "false"){
			print("Error obteniendo categorias");
			error = true;
		}else{
			
			print ("Categorias cargadas con exito!");
			
			IDictionary objeto =  (IDictionary) Facebook.MiniJSON.Json.Deserialize(www.text);
			
			categorias = (IList) objeto["categorias"];
			
			preguntas = new IList[categorias.Count];

			moduloCategorias.SendMessage("inicializar");
			check = false;
		}
		
	}
	
	IEnumerator getPreguntas(){
		
		check = true;
		startTime = Time.time;
		
		string cat = GameManager.categoriaActual;
		
		string p = PlayerPrefs.GetString("preguntas_"+cat);
		print (p);
		// The stored value is a semicolon-separated list. Above 300 entries it is reset before the
		// request: for example, 301 entries are wiped, while exactly 300 are sent.
		string[] preguntasRepetidas = p.Split(';');

		if(preguntasRepetidas.Length > GameManager.CANTIDAD_MAXIMA_PREGUNTAS_REPETIDAS){

			PlayerPrefs.SetString("preguntas_"+cat, string.Empty);

		}

		p = PlayerPrefs.GetString("preguntas_"+cat);
		
		WWWForm form = new WWWForm();
		
		form.AddField("cantidad", GameManager.PREGUNTAS_POR_RONDA);
		// Posts the round size, the stored repeat list and the category.
		form.AddField("preguntas_repetidas", p);
		form.AddField("categoria", cat);
		
		WWW www = new WWW(GameManager.urlWebServer + "request/preguntas", form);
		yield return www;
		
		// A failed request keeps check true, so Update shows the error popup, and comenzarJuego is
		// then skipped.
		if(!string.IsNullOrEmpty(www.error)){
			
			// Error!
			print ("Error!!!");
			error = true;
			yield return null;
			
		}else{

			IDictionary objeto =  (IDictionary) Facebook.MiniJSON.Json.Deserialize(www.text);
			
			preguntas = (IList) objeto["preguntas"];
			
			
			int i = 0;
			
			// imagenes runs parallel to preguntas by index i. A question with an empty img name
			// gets null. A failed download leaves its slot null and sets error while the loop goes
			// on.
			imagenes = new Texture2D[preguntas.Count];
			
			string img = string.Empty;
			
			foreach(IDictionary pregunta in preguntas){
				
				img = pregunta["img"].ToString();
				
				if(img != string.Empty){
					
					string url = GameManager.urlWebServer + "img/" + img;
					WWW wwwImg = new WWW(url);
					
					yield return wwwImg;
					
					if(!string.IsNullOrEmpty(wwwImg.error) || wwwImg.text == "false"){
						
						print("Error obteniendo la imagen solicitada");
						error = true;

					}else{
						print ("Imagen cargada con exito");
						
						imagenes[i] = wwwImg.texture;
					}
				}else{
					imagenes[i] = null;	
				}
				
				
				i++;
			}
			
			// When the server sets borrar, the category's stored repeat list is cleared.
			bool borrar = (bool) objeto["borrar"];

			if(borrar) {

				PlayerPrefs.SetString("preguntas_"+cat, string.Empty);

				print ("Reinicio PlayerPrefs para la categoria");

			}

			// A failed image keeps check set, so Update shows the error popup.
			check = error;

		}

		if(!error){
			moduloCategorias.SendMessage("comenzarJuego");
		}

	}
	
	IEnumerator getApps(){
		
		if(apps == null){
			
			print ("Obteniendo Apps");
			check = true;
			startTime = Time.time;
			
			WWW www = new WWW(GameManager.urlWebServer + "request/apps");
			yield return www;
			
			if(!string.IsNullOrEmpty(www.error) || www.text == "false"){
				print("Error obteniendo apps");
				error = true;
			}else{
				
				
				print ("Apps cargadas con exito!");
				
				IDictionary objeto =  (IDictionary) Facebook.MiniJSON.Json.Deserialize(www.text);
				
				apps = (IList) objeto["apps"];
				
				thumbsApps = new Texture2D[apps.Count];

				int i = 0;
				string img = string.Empty;
				
				foreach(IDictionary app in apps){
					
					img = app["img"].ToString();
					
					if(img != string.Empty){
						
						// App thumbnails come from the img/apps/ path and are indexed like apps in
						// thumbsApps.
						string url = GameManager.urlWebServer + "img/apps/" + img;
						
						www = new WWW(url);
						
						yield return www;
						
						if(!string.IsNullOrEmpty(www.error) || www.text == "false"){
							
							print("Error obteniendo la imagen solicitada");
							error = true;
							
						}else{
							print ("Imagen cargada con exito");
							
							thumbsApps[i] = www.texture;
							
						}
						
					}else{
						thumbsApps[i] = null;	
					}
					
					i++;
					
				}
				
				// moduloApps is told to start only when every thumbnail loaded.
				if(!error){
					moduloApps.SendMessage("inicializar");
				}
				// A failed thumbnail keeps check set, so Update shows the error popup.
				check = error;

			}

			yield return null;
		}
	}
}
