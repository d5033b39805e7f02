/*
 * While its canvas is enabled, fills the death screen every frame with the run distance and best
 * distance, raising the stored highscore when it is beaten, and freezes the sun and moon
 * animations. When lives have run out, it refills them and resets the saved progress keys.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DeathUI : MonoBehaviour {
    public float scrollSpeed;
    public GameObject distText;
    public GameObject highscoreText;
    private bool started;
    private float tc;
    private string text;

    // Use this for initialization
    void Start () {
        tc = 0;
	}
	
	// Update is called once per frame
	void Update () {
        if (GetComponent<Canvas>().enabled)
        {
            int sc = GameObject.Find("Main Camera").GetComponent<game>().sequenceCounter - 3;
            int mbds = GameObject.Find("Main Camera").GetComponent<game>().mbds;
            // Progress is sequenceCounter minus 3 over twice mbds; e.g. a counter of 13 and mbds 5
            // give 10/10, so 100%.
            float percComplete = ((float)sc / (mbds * 2) ) * 100;
            text = "Level " + PlayerPrefs.GetInt("level").ToString() + ": " + Mathf.Floor(percComplete).ToString() + "%";
            int pDist = (int) Mathf.Floor(GameObject.Find("Main Camera").GetComponent<game>().distance);
            distText.GetComponent<Text>().text = pDist.ToString() + " m";
            if(PlayerPrefs.GetInt("highscore") < pDist)
            {
                PlayerPrefs.SetInt("highscore", pDist);
            }
            GameObject.Find("sun").GetComponent<Animator>().speed = 0;
            GameObject.Find("moon").GetComponent<Animator>().speed = 0;
            highscoreText.GetComponent<Text>().text = "best: " + PlayerPrefs.GetInt("highscore").ToString() + " m";
            if(PlayerPrefs.GetInt("lives") < 1)
            {
                PlayerPrefs.SetInt("ad", 1);
                PlayerPrefs.SetInt("lives", 25);
                PlayerPrefs.SetInt("check", 0);
                PlayerPrefs.SetFloat("cpt", 0);
                PlayerPrefs.SetInt("cps", 0);
                // Random.Range with int bounds excludes the upper bound, so the scene index is 0
                // to 5.
                PlayerPrefs.SetInt("scene", UnityEngine.Random.Range(0,6));
                PlayerPrefs.SetInt("sc", 0);
            }
            started = true;
        }
    }

    private IEnumerator scrollerText()
    {
        while (true)
        {
            tc += Time.unscaledDeltaTime;

            // Every 0.15 s of unscaled time, the first character moves to the end, so the text
            // rotates even when timeScale is zero.
            if (tc > .15f)
            {
                text = text.Substring(1) + text.Substring(0, 1);
                tc = 0;
            }

            yield return null;
        }
    }
}
