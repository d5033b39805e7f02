using UnityEngine;

public class unlocker : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


    public void continueC()
    {
        // Resets lives to 2 before reloading scene 1 to continue.
        PlayerPrefs.SetInt("lives", 2);
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
    }
}
