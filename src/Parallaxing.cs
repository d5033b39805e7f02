/*
 * Shifts each background horizontally against camera movement, scaled by its depth, for a parallax
 * effect. Awake caches the main camera before Start reads its position. Start then rebuilds the
 * scales from depth, and Update applies each frame's camera delta.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
    {

    public Transform[] backgrounds;
    public float[] parallaxScales;
    public float smoothing = 1f;

    private Transform cam;
    private Vector3 previousCamPos;

    void Awake()
    {
        cam = Camera.main.transform;
    }

    // Use this for initialization
    void Start()
    {
        previousCamPos = cam.position;

        parallaxScales = new float[backgrounds.Length];
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Replaces any inspector values, e.g. z of 5 gives scale -5.
            parallaxScales[i] = backgrounds[i].position.z * -1;
        }
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Camera moving +0.2 with scale -5 gives (-0.2)(-5) = +1.
            float parallax = (previousCamPos.x - cam.position.x) * parallaxScales[i];

            float backgroundTargetPosX = backgrounds[i].position.x + parallax;
            Vector3 backgroundTargetPos = new Vector3(backgroundTargetPosX, backgrounds[i].position.y,backgrounds[i].position.z);
            // Lerp covers only part of the gap each frame.
            backgrounds[i].position = Vector3.Lerp(backgrounds[i].position, backgroundTargetPos, smoothing * Time.deltaTime);
        }
            previousCamPos = cam.position;
            
    }

}
