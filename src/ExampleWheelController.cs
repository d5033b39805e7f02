using UnityEngine;

public class ExampleWheelController : MonoBehaviour {

    public float acceleration;
    public Renderer motionVectorRenderer;

    private Rigidbody m_Rigidbody;

    // Use this for initialization
    void Start()
    {
        // Grab the rigidbody from this wheel
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises Unity's default spin cap. At 25 rad/s the speed below already reaches 0.25, the
        // clamp limit.
        m_Rigidbody.maxAngularVelocity = 100;
    }
    	
	// Update is called once per frame
	void Update () {

        // Either accelerate forward or backwards when pressing the up/down arrow keys
        if (Input.GetKey(KeyCode.UpArrow))
        {
            // Negative x torque drives forward, which is why speed is read from
            // -angularVelocity.x. Acceleration mode ignores the wheel's mass.
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        
        // Calculating the speed of the wheel
        float actualSpeed = -m_Rigidbody.angularVelocity.x / 100.0f;
        
        // Setting the _MotionAmount property
        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(actualSpeed, -0.25f, 0.25f));
	}

    private static class Uniforms
    {
        /// <summary>
        /// The ID is looked up once, so SetFloat avoids a string lookup every frame.
        /// </summary>
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
