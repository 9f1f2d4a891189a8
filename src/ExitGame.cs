/*
 * Ends the running application through Application.Quit whenever exitGame is invoked.
 */
using UnityEngine;

public class ExitGame : MonoBehaviour {

	public void exitGame () {
        Application.Quit();
	}
}
