/*
 * Tints and sizes a particle system each frame from the game component on the Main Camera and the
 * parent runner. The start color follows color2 or color1 by the up flag. The start size scales
 * with the runner's cameraSpeed, grows gradually while the runner is airborne, is capped at max,
 * and is set to 0.7 during a powerup.
 */
using UnityEngine;

public class ColorParticles : MonoBehaviour
{
    public float mod;
    public float con;
    public float max;
    public float oGFade;
    public float oFs;
    private game g;

    private float size;
    private ParticleSystem.MainModule settings;
    // Use this for initialization
    void Start()
    {
        settings = this.GetComponent<ParticleSystem>().main;
        size = settings.startSize.constant;
        oGFade = 0;
        g = GameObject.Find("Main Camera").GetComponent<game>();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameObject.Find("Main Camera").GetComponent<game>().up)
        {
            settings.startColor = GameObject.Find("Main Camera").GetComponent<game>().color2;
        }
        else
        {
            settings.startColor = GameObject.Find("Main Camera").GetComponent<game>().color1;
        }

        if(g.runner.GetComponent<runner>().onGround) {
        }

        // Size recorded in Start, scaled by speed and mod; e.g. size 0.2, cameraSpeed 5 and mod
        // 0.1 give 0.1.
        float size2 = size * g.runner.GetComponent<runner>().cameraSpeed * mod;

        if (!g.runner.GetComponent<runner>().onGround)
        {
            if (oGFade < size2)
            {
                oGFade += oFs * Time.deltaTime;
            }
            // In the air the size is the fade value, which climbs by oFs per second while below
            // the speed-based size; touching ground resets it to zero.
            size2 = oGFade;
        }
        else
        {
            oGFade = 0;
        }
        if (size2 > max)
        {
            size2 = max;
        }
        if (this.transform.parent.GetComponent<runner>().powerup)
        {
            max = 0.7f;
            size2 = max;
        }
        settings.startSize = size2;
    }
}
