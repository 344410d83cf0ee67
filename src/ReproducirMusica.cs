/*
 * Keeps an AudioSource in step with the static reproducirMusica flag. Update restarts the clip
 * whenever it has stopped while the flag is on, and stops it when the flag is off. The choice is
 * saved to the musica PlayerPrefs key.
 */
using UnityEngine;

public class ReproducirMusica : MonoBehaviour {
	
	public static bool reproducirMusica;
	
	public AudioClip musicaPresentacion;
	public AudioClip[] musicaJuego = new AudioClip[1];
	
	void Start () {

		reproducirMusica = false;

		if(PlayerPrefs.GetInt("musica") == 1){
		
			audio.Play ();
			reproducirMusica = true;
		
		}
		
	}
	
	void Update () {
		
		if(reproducirMusica){
			
			if(!audio.isPlaying){
				
				reproducir();
				
			}


		}else{

			if(audio.isPlaying){
				
				apagar();
				
			}
			
		}
		
	}
	
	void reproducir(){

		PlayerPrefs.SetInt("musica", 1);

		audio.Play();
		
		reproducirMusica = true;
		
	}
	
	void apagar() {

		PlayerPrefs.SetInt("musica", 0);
		
		audio.Stop();
		
		reproducirMusica = false;

	}
	
	public void reproducirMusicaJugar(){
	
		audio.Stop();
		audio.volume = 0.7f;
		// Random.Range with int bounds excludes the upper one, so the index runs from 0 to
		// Length-1.
		audio.clip = musicaJuego[Random.Range(0,musicaJuego.Length)];
		
		if(GameManager.musica == 1){
			
			audio.Play ();
			
		}
	
	}
	
	public void reproducirMusicaPresentacion(){
	
		if(audio.clip != musicaPresentacion){
		
			audio.Stop();
			audio.volume = 0.3f;
			audio.clip = musicaPresentacion;

			if(GameManager.musica == 1){
			
				audio.Play ();
			
			}
		
		}

		
	}

}
