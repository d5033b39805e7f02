/*
 * Disables the unlock button and relabels it "game unlocked" when PlayerPrefs already records an
 * unlock, and does the same after a purchase completes, storing unlock as 1 so later Start calls
 * see it.
 */
using UnityEngine;
using UnityEngine.UI;

public class unlockLoader : MonoBehaviour {
    public GameObject button;
	// Use this for initialization
	void Start () {
        if (PlayerPrefs.GetInt("unlock") == 1)
        {
            button.GetComponent<Button>().interactable = false;
            button.GetComponentInChildren<Text>().text = "game unlocked";
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void onPurchaseComplete ()
    {
        PlayerPrefs.SetInt("unlock", 1);
        button.GetComponent<Button>().interactable = false;
        button.GetComponentInChildren<Text>().text = "game unlocked";
    }
}
