/*
 * Handles Escape by the active scene's build index: index 0 quits the application, index 1 posts
 * EXITHALLVIEW_DISPLAY for a listener, and other scenes ignore the key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class KeyDownEvent : MonoBehaviour {
    // Use this for initialization
    void Start () {
    
    }
	
	// Update is called once per frame
	void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (SceneManager.GetActiveScene().buildIndex)
            {
                case 0:
                    Application.Quit();
                    break;
                case 1:
                    EventManager.PostEvent(Evt.EXITHALLVIEW_DISPLAY, null);
                    break;
                default:
                    break;
            }
        }
	}
}
