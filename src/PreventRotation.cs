using UnityEngine;

public class PreventRotation : MonoBehaviour {
	private Quaternion rot; // Prevent rotation of the weapon

	// Use this for initialization
	public void Start () {
		rot = transform.rotation;
	}

	// Update is called once per frame
	public void Update () {
		// Rotation is reset every frame, so physics spin on this object is undone.
		transform.rotation = rot; // Prevent rotation from player moving around - ensures weapon will not rotate around the player
		// Needs a parent or this throws each frame.
		transform.position = transform.parent.position;	// Keep the weapon in the body of the player
	}
}
