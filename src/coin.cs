/*
 * Sets up a collectible coin by cloning template objects found by name, rolls whether it is a life
 * or power coin, and handles pickup when something enters its trigger. Pickup raises the
 * persistent coin count and the runner's coincounter, hides the coin, and plays particle and sound
 * effects. It may also grant a powerup through the game component or add an extra life.
 */
using UnityEngine;

public class coin : MonoBehaviour {

    public GameObject spec;
    public GameObject norm;
    public Color powerColor;
    public Color lifeColor;
    public bool power;
    public bool life;
    public bool demo;
    public bool triged;

    // Use this for initialization
    void Start()
    {
        GetComponent<CircleCollider2D>().enabled = true;
        spec = Instantiate(GameObject.Find("spec"), transform);
        norm = Instantiate(GameObject.Find("norm"), transform);
        powerColor = GameObject.Find("coin").GetComponent<coin>().powerColor;
        lifeColor = GameObject.Find("coin").GetComponent<coin>().lifeColor;
        // Reading material on a renderer gives that renderer its own instance, so the later tints
        // change only this coin.
        GetComponent<SpriteRenderer>().material = GameObject.Find("coin").GetComponent<SpriteRenderer>().material;
        gameObject.layer = GameObject.Find("coin").gameObject.layer;
        Vector3 temp = this.transform.localScale;
        temp.z = 1;
        this.transform.localScale = temp;

        float powrate = 0.05f;

        float lifeRate = .01f;

        // Two separate draws: 1% for a life coin, then a second draw at 6% for power, about 5.9%
        // overall; demo coins stay plain.
        if(UnityEngine.Random.Range(0.0f, 1.0f) <= lifeRate && !demo)
        {
            life = true;
            GetComponent<SpriteRenderer>().material.color = lifeColor;
            norm.GetComponent<ParticleSystemRenderer>().material.color = lifeColor;
        }
        else if (UnityEngine.Random.Range(0.0f, 1.0f) <= lifeRate + powrate && !demo)
        {
            power = true;
            GetComponent<SpriteRenderer>().material.color = powerColor;
            norm.GetComponent<ParticleSystemRenderer>().material.color = powerColor;
        }
    }
    public void Update () {
        // Reapplies the power tint every frame until the coin is collected.
        if (power && !triged)
        {
            GetComponent<SpriteRenderer>().material.color = powerColor;
            norm.GetComponent<ParticleSystemRenderer>().material.color = powerColor;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Debug.Log("yeetski");
        PlayerPrefs.SetInt("coin", PlayerPrefs.GetInt("coin") + 1);
        GetComponent<SpriteRenderer>().enabled = false;
        // Disabling the collider keeps a second touch from counting the coin again.
        GetComponent<CircleCollider2D>().enabled = false;
        collision.gameObject.GetComponent<runner>().coincounter++;
        triged = true;

        norm.GetComponentInChildren<SpriteRenderer>().enabled = false;

        GameObject a;

        // Only exactly the fifth coin gets the special effect; every other count uses the normal
        // one.
        if(collision.gameObject.GetComponent<runner>().coincounter == 5)
        {
            a = Instantiate(GameObject.Find("coin2"), transform);
            spec.GetComponent<ParticleSystemRenderer>().trailMaterial = collision.gameObject.GetComponent<runner>().parts.GetComponent<ParticleSystemRenderer>().trailMaterial;
            spec.GetComponent<ParticleSystem>().Play();
        }
        else
        {
            a = Instantiate(GameObject.Find("coin1"), transform);
            norm.GetComponent<ParticleSystem>().Play ();
        }
        if (power)
        {
            a = Instantiate(GameObject.Find("powerup"), transform);
            collision.gameObject.GetComponent<runner>().powerup = true;
            GameObject.Find("Main Camera").GetComponent<game>().powerUp();
        }
        if (life)
        {
            PlayerPrefs.SetInt("lives", PlayerPrefs.GetInt("lives") + 1);
        }
        // Plays the last effect spawned, so a power coin sounds the powerup clip instead of the
        // coin clip.
        a.GetComponent<AudioSource>().Play();
    }
}
