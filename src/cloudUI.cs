using UnityEngine;

/// <summary>
/// Scrolls horizontally and wraps back once past the despawn x.
/// </summary>
public class cloudUI : MonoBehaviour {

    public float speed;
    public float despawn;
    public float spawn;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        transform.Translate(new Vector3(speed * Time.deltaTime, 0));
        // With negative speed, moving below despawn shifts the object right by spawn - despawn,
        // keeping any overshoot.
        if(transform.position.x < despawn)
        {
            transform.Translate(spawn - despawn, 0, 0);
        }
    }
}
