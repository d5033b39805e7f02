using UnityEngine;
using UnityEngine.UI;

public class CameraColor : MonoBehaviour {
    public Color color1;
    public Text[] others;
    public GameObject light;
    public float timeLeft;
    public float colorTime;
    private Color targetColor;
    private int counter;

    // Use this for initialization
    void Start () {
        GetComponent<Camera>().backgroundColor = color1;
        timeLeft = colorTime;
        // Each channel stays within 0.2 to 0.8, so the background never goes fully black or white.
        targetColor = new Color(.2f + .6f * Random.value, .2f + .6f * Random.value, .2f + .6f * Random.value);
    }	
	// Update is called once per frame
	void Update () {
        if (GetComponent<Camera>()){
            // Color channels are 0..1 floats, so 255 simply clamps alpha to fully opaque.
            color1.a = 255;
            GetComponent<Camera>().backgroundColor = color1;
        }

        for(int i = 0; i < others.Length; i++)
        {
            others[i].color = color1;
        }

        light.GetComponent<Light>().color = color1;

        // When fewer than one frame's time remains, snap to the target instead of lerping past it.
        if (timeLeft <= Time.deltaTime)
        {
            // transition complete
            // assign the target color
            color1 = targetColor;

            // start a new transition
            targetColor = new Color(.2f + .6f * Random.value, .2f + .6f * Random.value, .2f + .6f * Random.value);
            timeLeft = colorTime;
        }
        else
        {
            // transition in progress
            // calculate interpolation quotient 
            color1 = Color.Lerp(color1, targetColor, Time.deltaTime / timeLeft);
            // update the timer
            timeLeft -= Time.deltaTime;
        }
    }
}
