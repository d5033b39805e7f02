/*
 * Runs when something enters this trigger. It marks the game done, starts the image fade,
 * reparents the game's target here, and reports completion to GameAnalytics. It then saves
 * progress, shows the fireworks and completion text, and clears the listed PlayerPrefs keys.
 */
using UnityEngine;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class levelEnder : MonoBehaviour
    {
    public Image img;
    private void OnTriggerEnter2D(Collider2D collision)
    {

        GameObject.Find("Main Camera").GetComponent<game>().isDone = true;
        img.GetComponent<ImageFade>().OnButtonClick();
        GameObject.Find("Main Camera").GetComponent<game>().target.transform.parent = transform;
        // The cast truncates the distance, e.g. 42.9 is reported as 42.
        GameAnalytics.NewProgressionEvent (GAProgressionStatus.Complete, "Level", PlayerPrefs.GetInt("level").ToString(),(int)GameObject.Find("Main Camera").GetComponent<game>().distance);
        // The distance is saved under the level number itself, e.g. key "3". This happens before
        // the increment, so it belongs to the finished level.
        PlayerPrefs.SetFloat(PlayerPrefs.GetInt("level").ToString(), GameObject.Find("Main Camera").GetComponent<game>().distance);

        // Tutorial runs leave the level counter unchanged.
        if(!GameObject.Find("Main Camera").GetComponent<game>().tutorial)
        {PlayerPrefs.SetInt("level", PlayerPrefs.GetInt("level")+1);}
            GameObject.Find("firework").GetComponentInChildren<ParticleSystem>().Play();
            GameObject.Find("firework2").GetComponentInChildren<ParticleSystem>().Play();
            GameObject.Find("lvlcomplete").GetComponent<UnityEngine.UI.Text>().enabled = true;
            GameObject.Find("Canvas1").GetComponent<uicontrol>().adg = 1;
            PlayerPrefs.SetInt("cps", 0);
            PlayerPrefs.SetFloat("cpt", 0f);
            PlayerPrefs.SetInt("check", 0);
            PlayerPrefs.SetFloat("cd", GameObject.Find("Main Camera").GetComponent<game>().distance);
            PlayerPrefs.SetInt("sc", 0);
            PlayerPrefs.SetInt("levelwin", 1);
    }
}
