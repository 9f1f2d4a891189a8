using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeControl : MonoBehaviour {
    public Slider volumeControl;
	
	// Update is called once per frame
	void Update () {
	    // Uses the legacy audio shortcut, so this object needs an AudioSource.
	    audio.volume = volumeControl.value;
	}
}
