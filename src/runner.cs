/*
 * Controls the player character. It tracks ground, platform and jump state from collisions, and
 * kills the player on hazards, on falls or on dropping behind the checkpoint. It also reacts to
 * power-up pickups. game's jump and flip read its flags (onGround, onPlat, canFlip, jumping,
 * death), and it calls game's powerUp, targetColorChange, powerDown and outOfLives. Each frame it
 * keeps the checkpoint at the newest segment's pausepos height and sets whoosh or bubble volume
 * from the camera's vertical movement.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
public partial class runner : MonoBehaviour {
    public game manager;
    public GameObject checkpoint;
    public float fallFail;
    public GameObject effect;
    public GameObject woosh;
    public GameObject canvas;
	public GameObject bubble;
    public System.Collections.IEnumerator jump;
    public bool death=false;
    public float woosher;
    public bool jumping;
    public bool onGround;
	public bool killed;
    public int state;
    public AudioClip[] audios;
	public bool onPlat;
    public GameObject ps;
    public bool canFlip;
    public AdsManager ads;
    public bool powerup;
    public GameObject parts;
    public GameObject deadPart;
    // Use this for initialization
	void Start () {
		this.state = 0;
		this.jumpCnt = 0f;
		this.death = false;
		this.counter = 0f;
		this.onPlat = false;
		this.cp1 = GameObject.Find("Main Camera").transform.position.y;
		this.cp2 = this.cp1;
		this.jumping = false;
		this.woosher = 1f;
		this.startZoom = GameObject.Find("Main Camera").GetComponent<Camera>().orthographicSize;
		this.bubble = this.woosh;
		this.onGround = false;
		this.vol = GetComponent<AudioSource>().volume;
		this.coincounter = 0;
		// Volume starts at 0, and Update raises it toward the stored vol.
		GetComponent<AudioSource>().volume = 0f;
		this.xx = this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial;
		Time.timeScale = 1.2f;
		// Registers with the camera's game component, so game's input and colour code act on this
		// instance.
		GameObject.Find("Main Camera").GetComponent<game>().runner = gameObject;
		GameObject.Find("Canvas1").GetComponent<uicontrol>().extra = 0f;

        // Parents the runner under Background at a fixed 0.8 scale and places it at game's
        // startPos. The checkpoint is set to its height and handed to game.
        transform.SetParent(GameObject.Find("Background").transform);
        transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        woosher = 1.5f;
        transform.position = manager.startPos;
        jumping = false;
        state = 0;
        checkpoint.transform.position = new Vector3(checkpoint.transform.position.x,transform.position.y,0);
        manager.checkp = checkpoint;
        manager.checky = transform.position.y;
        canFlip = true;
        powerup = false;
	}
	
	// Update is called once per frame
	void Update () {
        // The checkpoint height follows the newest segment's pausepos every frame, and checky
        // mirrors it for afterFade's respawn.
        checkpoint.transform.position = new Vector3(checkpoint.transform.position.x, manager.init.transform.position.y + manager.init.GetComponent<Sequence>().pausepos, 0);
        manager.checky = checkpoint.transform.position.y;
        GetComponent<Animator>().SetInteger("state",state);
        // Falling more than 1.1 units behind the checkpoint kills the runner. It then sets "crad"
        // from the float keyed by level-1 and saves level 0.
        if (transform.position.x < checkpoint.transform.position.x - 1.1f && !death) {
            killed = true;
            dying();
            PlayerPrefs.SetFloat("crad", PlayerPrefs.GetFloat((PlayerPrefs.GetInt("level") - 1).ToString()));
            PlayerPrefs.SetInt("level", 0);
        }

        //Falling death
        

        if (!death)
        {
            // Dropping more than 6 units below the camera counts as a fall, and Destroy handles
            // it.
            if (transform.position.y - manager.transform.position.y < -6f)
            {
                Destroy();
            }
        }

		// jumping clears itself after jumpTime seconds of scaled time.
		if (this.jumping)
		{
			this.jumpCnt += Time.deltaTime;
			if (this.jumpCnt > this.jumpTime)
			{
				this.jumping = false;
				this.jumpCnt = 0f;
			}
		}
		this.parts.GetComponent<ParticleSystemRenderer>().material.color = new Color(0f, 0f, 0f, 0f);
		this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial = GetComponent<SpriteRenderer>().material;
		// During a power-up the trail uses the stored xx material, tinted imGey2 when gey is set
		// and imGey otherwise. Outside a power-up it shares the sprite's material.
		if (this.powerup)
		{
			this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial = this.xx;
			if (GameObject.Find("Main Camera").GetComponent<game>().gey)
			{
				this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial.color = GameObject.Find("Main Camera").GetComponent<game>().imGey2;
			}
			else
			{
				this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial.color = GameObject.Find("Main Camera").GetComponent<game>().imGey;
			}
		}
		if (GetComponent<AudioSource>().volume < this.vol)
		{
			GetComponent<AudioSource>().volume += Time.deltaTime / 5f;
		}
		// The camera's y change between the last two frames, times frame time and a coefficient
		// plus a base, sets the whoosh volume while woosher is positive and the bubble volume
		// otherwise. The other source is muted.
		if (this.woosher > 0f)
		{
			this.cameraSpeed = Mathf.Abs(this.cp2 - this.cp1) * Time.deltaTime * this.wooshCoeficient + this.wooshGood * this.woosher;
			this.bubble.GetComponent<AudioSource>().volume = 0f;
			this.woosh.GetComponent<AudioSource>().volume = this.cameraSpeed;
			this.cp2 = this.cp1;
			this.cp1 = GameObject.Find("Main Camera").transform.position.y;
		}
		else
		{
			this.cameraSpeed = Mathf.Abs(this.cp2 - this.cp1) * Time.deltaTime * this.bubbleCo + this.bubbleG;
			this.woosh.GetComponent<AudioSource>().volume = 0f;
			this.bubble.GetComponent<AudioSource>().volume = this.cameraSpeed;
			this.cp2 = this.cp1;
			this.cp1 = GameObject.Find("Main Camera").transform.position.y;
		}
		// While dead, each frame plays state 2, starts game's music fade-out, stops the camera
		// following, makes particles transparent and calls powerDown.
		if (this.death)
		{
			GetComponent<Animator>().SetInteger("state", 2);
			this.counter += Time.deltaTime;
			GetComponent<AudioSource>().loop = false;
			GameObject.Find("Main Camera").GetComponent<game>().fadeout = true;
			GameObject.Find("Main Camera").GetComponent<game>().target = null;
			ParticleSystem.MainModule main = this.parts.GetComponent<ParticleSystem>().main;
			main.startColor = new Color(0f, 0f, 0f, 0f);
			GameObject.Find("Main Camera").GetComponent<game>().powerDown();
		}
    }

    void OnTriggerEnter2D (Collider2D col) {
        // Smoke kills only when the runner's y scale is positive and it is not powered up; lava
        // always kills.
        if (col.gameObject.tag == "smok") {
			if(transform.localScale.y>0 && !powerup) {
            killed = true;
            dying();
        }}
		if (col.gameObject.tag =="lava") {
            killed = true;
            dying();
		}
        // The checkpoint moves to the runner's x, stores the current distance, and sets
        // despawnPoint 60 units behind. Every "lvl" object left of that point is destroyed.
        if (col.gameObject.tag=="checkp")
        {
            checkpoint.transform.position = new Vector3(transform.position.x, checkpoint.transform.position.y, checkpoint.transform.position.z);
            checkpoint.GetComponent<checkpoint>().savedDist = manager.distance;
            manager.despawnPoint = transform.position.x - 60f;

            foreach (GameObject g in GameObject.FindGameObjectsWithTag("lvl"))
            {
                if (g.transform.position.x < manager.despawnPoint)
                {
                    Destroy(g);
                }
            }
        }
		// On pickup it starts a colour change every 0.1 s, reshuffles levelColors, vibrates on
		// iPhone and Android, and shows the slow-time label. game.powerUp then starts the timer.
		PowerUp pup = col.gameObject.GetComponent<PowerUp>();
		if (pup) {
            InvokeRepeating("targetColorChange",0f,0.1f);
            randomColor();
			pup.absorb();
			powerup = true;

            RuntimePlatform platform = Application.platform;
            if (platform == RuntimePlatform.IPhonePlayer)
            {
                Handheld.Vibrate();
            }
            else if (platform == RuntimePlatform.Android)
            {
                Handheld.Vibrate();
            }

            // The hour-minute-second suffix gives this pickup's container and label names that
            // GameObject.Find can look up, as long as pickups fall in different seconds.
            string me = System.DateTime.Now.ToString("HHmmss");

            GameObject slowtimecontainer = Resources.Load("SlowTimeContainer") as GameObject;
            GameObject gt = Instantiate(slowtimecontainer);
            gt.transform.SetParent(GameObject.Find("Canvas1").transform);
            gt.transform.localScale = new Vector3(1f, 1f, 1f);
            gt.name = "slow_text_container" + me;
            GameObject.Find("slow_text_container" + me).transform.TransformPoint(new Vector3(GameObject.Find("slow_text_container" + me).transform.position.x, Screen.height / 2, 0f));

            // The label prefab is instantiated, a copy of it is moved under Canvas1 and animated
            // by textColor, and the first instance is destroyed.
            GameObject text = Instantiate(Resources.Load("SlowTimeNumLabel")) as GameObject;
            text.transform.SetParent(GameObject.Find("slow_text_container" + me).transform);
            GameObject gp = Instantiate(text);
            gp.transform.SetParent(GameObject.Find("Canvas1").transform);
            gp.transform.localScale = new Vector3(1f, 1f, 1f);
            gp.name = "slowtimenum" + me;
            Destroy(text);
            StartCoroutine(textColor(gp));
            manager.powerUp();
        }
    }

    /// <summary>
    /// z counts down from 0.5 by the unscaled frame time, so neither slow motion nor the frame rate
    /// stretches the animation. Below 0.2 the alpha is z*5, e.g. z=0.1 gives 0.5.
    /// </summary>
    public IEnumerator textColor(GameObject gp)
    {
        float z = 0.5f;
        Vector2 endpos = new Vector2(-500, Screen.height / 6);
        while (z > 0)
        {
            if (z < 0.2)
            {
                gp.GetComponent<TextMesh>().color = new Color(255, 255, 255, z * 5);
            }
            else if (4.8 < z)
            {
                gp.GetComponent<TextMesh>().color = new Color(255, 255, 255, (5 - z) * 5);
            }
            gp.transform.position = new Vector2(Mathf.SmoothStep(gp.transform.position.x, endpos.x + 500, 0.1f),Screen.height / 2);
            // The image is named "slowtime" plus the integer part of z plus one, so for z below 1
            // it is slowtime1. Its alpha is z*125/255; z=0.5 gives about 0.25.
            GameObject.Find("slowtime" + ((int)z + 1)).GetComponent<UnityEngine.UI.Image>().color = new Color(255, 255, 255, System.Math.Min(255f, z * 125f) / 255f);
            z = z - Time.unscaledDeltaTime;
            // When z reaches 0 it waits one more frame and clamps to 0 before the loop ends.
            if (z <= 0.0f)
            {
                yield return null;
                z = 0.0f;
            }
            yield return null;
        }

        Destroy(GameObject.Find("slowtime" + ((int)z + 1)));
        Destroy(gp);
    }

    /// <summary>
    /// Takes color2 when up and color1 otherwise. Any levelColors entry equal to it is swapped with
    /// the entry at a random index in 0 to Length-2.
    /// </summary>
    void randomColor()
    {
        Color c;
        if (manager.up) c = manager.color2;
        else c = manager.color1;

        for (int i = 0; i < manager.levelColors.Length; i++)
        {
            if (c == manager.levelColors[i])
            {
                int l = Random.Range(0, manager.levelColors.Length - 1);
                manager.levelColors[i] = manager.levelColors[l];
                manager.levelColors[l] = c;
            }
        }
    }

    /// <summary>
    /// InvokeRepeating calls methods by name on this component, so this wrapper lets it reach
    /// game.targetColorChange.
    /// </summary>
    void targetColorChange()
    {
        manager.targetColorChange();
    }

    /// <summary>
    /// Any contact while alive sets onGround, the current animator state and looping sound, and
    /// restores the time scale from "ts". Layer 8 also sets onPlat and blocks flipping.
    /// </summary>
    void OnCollisionEnter2D(Collision2D col) {
		if (!this.death)
		{
			if (col.gameObject.layer.Equals(8))
			{
				this.onPlat = true;
			}
			this.onGround = true;
			GetComponent<Animator>().SetInteger("state", this.state);
			this.canFlip = true;
			if (col.gameObject.layer.Equals(8))
			{
				this.canFlip = false;
			}
			GetComponent<AudioSource>().loop = true;
			Time.timeScale = PlayerPrefs.GetFloat("ts");
		}

        // A "Player"-tagged collider sets gravity to the segment's rigRev, or freezes the runner
        // if it was killed. A "platform" parents the runner to it so it rides along. Any other tag
        // sets onGround back to false.
        if (col.gameObject.tag == "Player") { 
            onGround = true;
			if(killed){
				GetComponent<Rigidbody2D>().gravityScale=0f;
				GetComponent<Rigidbody2D>().velocity=new Vector2(0f,0f);
			}
			else {
				GetComponent<Rigidbody2D>().gravityScale = manager.init.GetComponent<Sequence>().rigRev;
			}
        } else if(col.gameObject.tag=="platform") {
			onGround = true;
			onPlat = true;
			transform.parent=col.transform;
			GetComponent<Rigidbody2D>().gravityScale=manager.init.GetComponent<Sequence>().rigRev;
			canFlip=false;
		} else {
            onGround = false;
        }
    }

    /// <summary>
    /// Moves the camera 2 units left and destroys each "lvl" object whose x is less than 40 beyond
    /// the ad container's x. It sets pausepos to 100, parks the runner at (-100, 0) and calls
    /// outOfLives. death is set last, so targetColorChange here still picks the next level colour.
    /// </summary>
    public void dying() {
        manager.transform.position = new Vector3(manager.transform.position.x - 2f, manager.transform.position.y, manager.transform.position.z);

        AdsManager ads = GameObject.Find("GameManager").gameObject.GetComponent<AdsManager>();
        GameObject endscr = ads.container;
        foreach (GameObject g in GameObject.FindGameObjectsWithTag("lvl"))
        {
            if (g.transform.position.x - 40f < endscr.transform.position.x)
            {
                Destroy(g);
            }
        }
        manager.targetColorChange();
        manager.init.GetComponent<Sequence>().pausepos = 100;
        transform.position = new Vector3(-100,0);

        manager.outOfLives();
        death = true;
    }

    public IEnumerator jumper;
    /// <summary>
    /// Leaving any collider while alive clears onGround and canFlip and sets the airborne state 1.
    /// Leaving a "lvl" object while on a platform unparents the runner and allows flipping again.
    /// </summary>
    public void OnCollisionExit2D (Collision2D col) { 
		if (!this.death)
		{
			if (col.gameObject.layer.Equals(8))
			{
				this.onPlat = false;
			}
			this.onGround = false;
			GetComponent<Animator>().SetInteger("state", 1);
			this.canFlip = false;
			GetComponent<AudioSource>().loop = false;
		}

        if (jumping == false && col.gameObject.tag=="Player") {
            onGround = false;
        }
		if (col.gameObject.tag=="lvl" && onPlat) {
			onPlat=false;
			canFlip=true;
			transform.parent=null;
		}
    }

	/// <summary>
	/// Besides calling dying, this spawns deadPart and removes the object. The death check means a
	/// second call only repeats the material copy.
	/// </summary>
	public void Destroy() {
        if (!manager.poweredup)
        {
            (parts.GetComponent<ParticleSystemRenderer>()).material = GetComponent<Renderer>().material;
        }
        if (!death)
        {
            dying();
            death = true;
            Instantiate(deadPart, gameObject.transform.position, Quaternion.identity);
            Destroy(gameObject);
        }
	}
}
