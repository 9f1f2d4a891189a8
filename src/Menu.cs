using UnityEngine;

public class Menu : MonoBehaviour {
    public GameObject menu; // The menu, disabled by default
    private RectTransform t; // The menu's rect transform
	// Use this for initialization
    public void Start()
    {
        // Getting the Rect Transform 
        t = menu.GetComponent<RectTransform>();
        // Called once at start so the menu's on or off state and the time scale are set before
        // play.
        toggleMenu();
    }

	public void toggleMenu () {
	// World-space x is tested, so the hidden position must land left of -1 in world space.
	if(t.position.x < -1) 
	{
		// If it is off the screen, bring it on
		t.localPosition = new Vector3(0, 0, 0);
		// A time scale of zero freezes physics and Time.time-based logic while the menu is open.
		Time.timeScale = 0;
	} else {
		// If it's on the screen, take it away
		t.localPosition = new Vector3(-5000, 5000, -500);
		Time.timeScale = 1;
	}
	}
}
