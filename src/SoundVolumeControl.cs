/*
 * Copies the slider's value into this object's audio volume each time UpdateVolume runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundVolumeControl : MonoBehaviour {

    public Slider volumeSlider;

    public void UpdateVolume()
    {
        audio.volume = volumeSlider.value;
    }
}
