using UnityEngine;

/// <summary>
/// Keeps one music object alive across scene loads.
/// </summary>
public class ddol : MonoBehaviour {

    // Use this for initialization
    void Start () {
        // Another tagged object means one already survived; this copy is destroyed.
        if (GameObject.FindGameObjectWithTag("music") != null)
        {
            Destroy(this.gameObject);
        }
        DontDestroyOnLoad(this);
        // Tagging after the check stops a copy from finding itself.
        this.tag = "music";
    }
	
	// Update is called once per frame
	void Update () {

    }
}
