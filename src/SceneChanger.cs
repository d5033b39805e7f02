using UnityEngine;
using UnityEngine.Advertisements;

public class SceneChanger : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowDefaultAd()
    {
        // With no ad ready for the default placement, this only logs and returns.
        if (!Advertisement.IsReady())
        {
            Debug.Log("Ads not ready for default placement");
            return;
        }

        Advertisement.Show();
    }

    public void changeScene(int n)
    {
        // n is a build index from Build Settings.
        UnityEngine.SceneManagement.SceneManager.LoadScene(n);
    }
}
