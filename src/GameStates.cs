using UnityEngine;

public class GameStates : MonoBehaviour
    {
    private Canvas ui;
    // Start is called before the first frame update
    void Start()
    {
        // Assumes this GameObject carries a Canvas; otherwise ui stays null.
        ui = GetComponent<Canvas>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
