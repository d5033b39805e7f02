/*
 * Refreshes the HUD each frame from PlayerPrefs and the Main Camera's game component, showing
 * distance, lives, coins and a horizontally scaled progress gauge; Start reads the level and
 * stored progress, and leave decrements the stored sc count before loading scene 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class uicontrol : MonoBehaviour {

    public Text lives;
    public Text coins;
    public Text dist;
    public Image gauge;
    public Text lvl;
    public Text lvl2;

    public int sc;
    public float sd;
    public int len;
    public float adg;
    public float offset;
    public float mult;
    public float extra;

	// Use this for initialization
	void Start () {
        lvl.text = PlayerPrefs.GetInt("level") + "";
        lvl2.text = (PlayerPrefs.GetInt("level") + 1) + "";
        sc = PlayerPrefs.GetInt("sc");
        sd = PlayerPrefs.GetFloat("cd");
        len = 2 + PlayerPrefs.GetInt("level");
        extra = 0;
    }
	
	// Update is called once per frame
	void Update () {
        dist.text = ((int)GameObject.Find("Main Camera").GetComponent<game>().distance) + " m";
        lives.text = PlayerPrefs.GetInt("lives") + "";
        extra += Time.deltaTime * offset / len;
        // Gauge fill is sc over len plus extra, which grows by offset/len per second; e.g. level 3
        // gives len 5, so sc 2 yields 0.4 plus extra, capped at 1 or forced to 1 once the game is
        // done.
        adg = PlayerPrefs.GetInt("sc") / (float)len + extra;
        if (adg > 1 || GameObject.Find("Main Camera").GetComponent<game>().isDone)
        {
            adg = 1;
        }
        gauge.transform.localScale = new Vector3(adg, gauge.transform.localScale.y, gauge.transform.localScale.z);
        coins.text = PlayerPrefs.GetInt("coin") + "";
    }

    public float helperFunction(float a)
    {
        return a * 0.00275f + 0.449036f;
    }
    
    public void leave()
    {
        PlayerPrefs.SetInt("sc", PlayerPrefs.GetInt("sc") - 1);

        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
