using UnityEngine;
using UnityEngine.UI;

public class Restart : MonoBehaviour {
	public Text restartPrompt;// The restart text
	private bool restartAvailable;//true when restartPrompt is available
	
	public void promptRestart()
	{
		restartPrompt.text="Press R to Restart"; 
		restartAvailable = true;
	}
	
	// Update is called once per frame
	public void Update () {
	    if(restartAvailable)
		{
			// Only checked after promptRestart, so R does nothing while the player is alive.
			if(Input.GetKeyDown("r"))
			{
                // Reloads the current scene, which resets every object in it.
                Application.LoadLevel(Application.loadedLevel);
			}
		}
	}
}
