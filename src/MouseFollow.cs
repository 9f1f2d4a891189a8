using UnityEngine;

public class MouseFollow : MonoBehaviour {
	public Camera cam; // This is a reference to the main camera
   

	// Update is called once per frame
    void Update()
    {
        //Take the mouse position, and send it to some temporary variables
        Vector3 mPos = Input.mousePosition;
        // Z is the distance from the camera at which the point is placed in world space.
        mPos.z = 20;

        //converts the mouse position from screen space to world space
        //and sets the object's position to the new mouse pos
        transform.position = cam.ScreenToWorldPoint(mPos);

    }

}
