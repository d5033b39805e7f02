using UnityEngine;

public class backgroundParticles : MonoBehaviour {

    private float size;
    private ParticleSystem.MainModule settings;
    
	// Use this for initialization
	void Start () {
        // MainModule is a struct handle, but writes through it still reach the live particle
        // system.
        settings = this.GetComponent<ParticleSystem>().main;
        size = settings.startSize.constant;
    }
	
	// Update is called once per frame
	void Update () {
        
    }
}
