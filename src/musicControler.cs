/*
 * Sets music volume from the "music" preference and calls targetColorChange once per beat derived
 * from bpm.
 */
using UnityEngine;

public class musicControler : MonoBehaviour
    {
    public int bpm;
    public float spb;
    private float tim;
    private float timr;
    // Start is called before the first frame update
    void Start()
    {
    // Seconds per beat, e.g. bpm 120 gives 0.5.
    spb = 1/(bpm/60f);
    tim = 0f;
    timr=0f;
    if(PlayerPrefs.GetInt("music")==1){
        GetComponent<AudioSource>().volume = 0.015f;
    }else{
        GetComponent<AudioSource>().volume = 0.0f;
    }
    }

    // Update is called once per frame
    void Update()
    {
        tim += Time.deltaTime;
        timr +=Time.deltaTime;
        timr = timr%spb;
        if(tim>spb)
        {tim=timr;
            beat();
        }
    }

    void beat()
    {
        // Does nothing when the camera lacks a game component.
        if(GameObject.Find("Main Camera").GetComponent<game>()){
            GameObject.Find("Main Camera").GetComponent<game>().targetColorChange();
        }
    }
}
