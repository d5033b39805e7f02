/*
 * Runs the first-play tutorial when the saved "tut" flag is 0: it puts game into tutorial mode at
 * time scale 1 and shows the down arrow. game calls up and down on touches, and presses count only
 * in tutorial mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class tutorial : MonoBehaviour {
    public GameObject tutPanel;
    public GameObject upArrow;
    public GameObject downArrow;
    public GameObject dot;
    public GameObject dot1;
    int pressCounter;
    int upCounter;
    int downCounter;
	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetInt("tut") == 0) {
            this.GetComponent<game>().tutorial = true;
            Time.timeScale = 1f;
            upArrow.GetComponent<SpriteRenderer>().enabled = false;
            downArrow.GetComponent<SpriteRenderer>().enabled = true;
        } else {
            upArrow.GetComponent<SpriteRenderer>().enabled = false;
            downArrow.GetComponent<SpriteRenderer>().enabled = false;
        }
	}
	
    public void up()
    {
        if (GetComponent<game>().tutorial)
        {
            dot1.GetComponent<Image>().color = Color.blue;
            pressCounter++;
            upCounter++;
            // Only the second press overall toggles game's up flag, whichever button made it.
            if (pressCounter == 2)
            {
                GetComponent<game>().up = !GetComponent<game>().up; 
            }
        }
    }
    public void down()
    {
        if (GetComponent<game>().tutorial)
        {
            dot.GetComponent<Image>().color = Color.blue;
            pressCounter++;
            downCounter++;
            if (pressCounter == 2)
            {
                GetComponent<game>().up = !GetComponent<game>().up;
            }
        }
    }
	// Update is called once per frame
	void Update() {
		// The panel is activated every frame while the tutorial runs and "tut" is still 0.
		if(GetComponent<game>().tutorial==true && PlayerPrefs.GetInt("tut")==0) {
			
			tutPanel.SetActive(true);
            
		}

        // After the second press both arrows are turned transparent.
        if (pressCounter==2)
        {
            upArrow.GetComponent<SpriteRenderer>().material.color = Color.clear;
            downArrow.GetComponent<SpriteRenderer>().material.color = Color.clear;
        }
    }
}
