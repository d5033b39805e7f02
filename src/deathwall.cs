/*
 * Kills the player when it touches this object, either by solid collision or by trigger. Both
 * paths skip a runner already marked dead, zero the camera's speed, set death, call onDeath, take
 * one life from PlayerPrefs and stop the runner's particle emission. The collision path also
 * unfreezes rotation and pushes the body so it tumbles. It chooses the push from the wall and up
 * flags, or from the runner's gravity direction.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class deathwall : MonoBehaviour {

    public bool wall;
    public bool up;

    void OnCollisionEnter2D(Collision2D coll) {
        if(coll.gameObject.tag == "Player")
        {
            // The death check keeps repeated contacts from costing more than one life.
            if (coll.gameObject.GetComponent<runner>().death) return;
            GameObject cam = GameObject.Find("Main Camera");
            if (cam.GetComponent<game>().tutorial) SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            cam.GetComponent<game>().speed = 0;
            coll.gameObject.GetComponent<runner>().death = true;
            coll.gameObject.GetComponent<runner>().onDeath();
            coll.gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
            coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(50, -50));
            PlayerPrefs.SetInt("lives", PlayerPrefs.GetInt("lives") - 1);

            Vector2 obj = coll.gameObject.transform.position;

            bool gr = false;
            // Only a scale of exactly 1 counts as normal gravity; any other scale, such as a
            // negative one, takes the other branch.
            if(coll.gameObject.GetComponent<Rigidbody2D>().gravityScale == 1)
            {
                gr = true;
            }
            coll.gameObject.GetComponent<runner>().parts.GetComponent<ParticleSystem>().enableEmission = false;
            if (wall && up)
            {
                // A backward push at a point one sprite height above the center gives torque, so
                // the body spins as it is knocked back; the point below spins it the other way.
                obj.y += coll.gameObject.transform.GetComponent<Renderer>().bounds.size.y;
                coll.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-100, 0), obj);
            }
            if (wall && !up)
            {
                obj.y -= coll.gameObject.transform.GetComponent<Renderer>().bounds.size.y;
                coll.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-100, 0), obj);
            }
            if (!wall && gr)
            {
                obj.y += coll.gameObject.transform.GetComponent<Renderer>().bounds.size.y;
                // Without a wall, the push sends the body forward and toward its floor: down for
                // normal gravity, up otherwise.
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(70, -150));
            }
            if (!wall && !gr)
            {
                obj.y -= coll.gameObject.transform.GetComponent<Renderer>().bounds.size.y;

                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(70, 150));
            }
        }
    }
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            GameObject cam = GameObject.Find("Main Camera");
            if (coll.gameObject.GetComponent<runner>().death) return;
            cam.GetComponent<game>().speed = 0;
            
            coll.gameObject.GetComponent<runner>().death = true;
            coll.gameObject.GetComponent<Rigidbody2D>().freezeRotation = false;
            PlayerPrefs.SetInt("lives", PlayerPrefs.GetInt("lives") - 1);
            coll.gameObject.GetComponent<runner>().death = true;
            coll.gameObject.GetComponent<runner>().onDeath();

            coll.gameObject.GetComponent<runner>().parts.GetComponent<ParticleSystem>().enableEmission = false;
        }
    }

}
