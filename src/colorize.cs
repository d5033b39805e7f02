/*
 * Keeps a sprite's color synced each frame with the game component on target: color1 with full
 * alpha when inverted, otherwise color2.
 */
using UnityEngine;

public class colorize : MonoBehaviour {

    public GameObject target;
    public bool inverted;
    public float timeLeft;
    public Color colorc;
    public Color targetColor;
    // Use this for initialization
    void Start () {
        if (inverted)
        {
            GetComponent<SpriteRenderer>().color = target.GetComponent<game>().color1;
        }
        else
        {
            colorc = target.GetComponent<game>().color2;
            GetComponent<SpriteRenderer>().color = colorc;
            targetColor = colorc;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (inverted)
        {
            Color temp = target.GetComponent<game>().color1;
            // Any alpha at or above 1 is fully opaque, so 255 makes the sprite opaque.
            temp.a = 255;
            GetComponent<SpriteRenderer>().color = temp;
        }
        else
        {
            GetComponent<SpriteRenderer>().color = target.GetComponent<game>().color2;
        }
    }
}
