/*
 * Starts the title music, then raises the mixer's "musicVol" from -50 to -5 over 3 seconds (about
 * -27.5 at 1.5 seconds, since Lerp clamps t to 1). After 3 seconds it loads the "Loading" scene.
 */
using UnityEngine;
using UnityEngine.Audio;

public class LogoController : MonoBehaviour {

    private float startTime;
    
    public AudioMixer masterMixer;

    void Start () {
        startTime = Time.time;
        SoundManager.Instance.PlayTitleMusic();
	}
	
	void Update () {
        masterMixer.SetFloat("musicVol", Mathf.Lerp(-50f, -5f, (Time.time - startTime) / 3f));
        if(Time.time - startTime > 3f) {
            Application.LoadLevel("Loading");
        }
	}
}
