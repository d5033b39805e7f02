using UnityEngine;

/// <summary>
/// Holds fade settings as public fields only; no fading logic runs from this script.
/// </summary>
public class ambienceFader : MonoBehaviour {

    public float speed;
    public float maxvol;
    public bool atMax;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
