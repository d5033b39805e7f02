using UnityEngine;
using UnityEngine.SceneManagement;

public class loadScene : MonoBehaviour
    {
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void openLink(string s){
        Application.OpenURL(s);
    }

    public void sceneSwap(int scene){
        SceneManager.LoadScene(scene);
    }
    /// <summary>
    /// Passing true sets "tut" to 0, which lets sceneSwap2 skip the tutorial scene.
    /// </summary>
    public void tut(bool b){
        if(b){
        PlayerPrefs.SetInt("tut",0);}
        else{PlayerPrefs.SetInt("tut",1);}
    }
    /// <summary>
    /// While "tut" is 1 the requested scene is ignored and build index 14 loads instead.
    /// </summary>
    public void sceneSwap2(int scene){
        if(PlayerPrefs.GetInt("tut")==1){
        SceneManager.LoadScene(14);
        }
        else{
        SceneManager.LoadScene(scene);
        }
    }

}
