/*
 * Writes default PlayerPrefs values on first launch. Each key is set only when absent, so stored
 * progress and settings persist across starts.
 */
using UnityEngine;

public class gameStart : MonoBehaviour
    {
    
    // Start is called before the first frame update
    void Start()
    {
        if(!PlayerPrefs.HasKey("tut")){
            PlayerPrefs.SetInt("tut",1);
        }
        // Level numbering begins at 1.
        if(!PlayerPrefs.HasKey("level")){
            PlayerPrefs.SetInt("level",1);
        }
        if(!PlayerPrefs.HasKey("music")){
            PlayerPrefs.SetInt("music",1);
        }
        if(!PlayerPrefs.HasKey("unlock")){
            PlayerPrefs.SetInt("unlock",0);
        }
        if(!PlayerPrefs.HasKey("scene")){
            PlayerPrefs.SetInt("scene",1);
        }
        if(!PlayerPrefs.HasKey("coin")){
            PlayerPrefs.SetInt("coin",0);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
