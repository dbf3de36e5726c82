/*
 * A panel whose exit action closes the application at once.
 */
using UnityEngine;

public class RobotDisconnectPanel : MonoBehaviour {

    public void OnExit() {
        Application.Quit();
    }
}
