using UnityEngine;

public class layer : MonoBehaviour
    {
    public float speed;
    GameObject cam;
    GameObject runner;
    public bool cloud;
    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("Main Camera");
        runner = GameObject.Find("runner");
    }

    // Update is called once per frame
    void Update()
    {
        // Scrolls left unless the level is done and the runner is dead; cloud layers keep drifting
        // even then.
        if(!cam.GetComponent<game>().isDone || !runner.GetComponent<runner>().death || cloud)
        {
            // Frame-rate independent: speed 2 moves the layer 2 units left per second.
            transform.position = new Vector3(transform.position.x-speed*Time.deltaTime,transform.position.y,transform.position.z);
        }
    }
}
