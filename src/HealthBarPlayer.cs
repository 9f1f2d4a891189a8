using UnityEngine;

public class HealthBarPlayer : MonoBehaviour {
    public Damage player; // This is a reference to the Player, since the healthbar is not a child of the player
	public RectTransform t; // The RectTransform, this is the visible size of the object
	
	// Update is called once per frame
	void Update () {
	var scale = t.localScale;
	// Width scales linearly with hitpoints, so 100 hitpoints gives an x scale of 0.192; negative
	// hitpoints flip the bar.
	scale.x = 0.00192f * player.hitpoints; // Change the horizontal size of the RectBar
	t.localScale = scale;
	}
}
