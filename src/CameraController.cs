using UnityEngine;

public class CameraController : MonoBehaviour {
    public GameObject player; //Reference for the camera to know which player to follow, the player, is not a child of the camera
	public Vector3 height;  // This is the "height" of the camera above the player, used to set its postion
	public float zoomSpeed; // Determines how quickly the camera zooms in and out
	public float minZoom; // The least amount of zoom the camera can do
	public float maxZoom; // The most amount of zoom the camera can do
    					
	public GameObject listener; // Need a listener for the sound for it to sound nice.


	// Update is called once per frame
    void Update()
    {
		// If the player does not exist (dead), we want to stop the camera 
        if (player == null)
        {
            // Stops all camera and listener updates, leaving the camera where the player died.
            return;
        }
		// ZOOMING FUNCTIONALITY
        if (Input.GetAxis("Mouse ScrollWheel") > 0) // forward
        {
            // Zoom is checked before stepping, so height.y can overshoot min or max by up to one
            // zoomSpeed.
            if (height.y > minZoom)
                height.y -= zoomSpeed;
        }
        else if (Input.GetAxis("Mouse ScrollWheel") < 0) // back
        {
            if (height.y < maxZoom)
                height.y += zoomSpeed;
        }

	// Sets the position of the camera to the player position + height
	// This line makes it so that the camera will no be stuck at the player position
    transform.position = player.transform.position + height;
	
	// Sets the height of the camera body so that the z height will be changed
    listener.transform.localPosition = new Vector3(0, 0, height.y);

}
}
