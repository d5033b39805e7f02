/*
 * Runs one endless-runner level from the camera object. At start it reads the saved prefs "level",
 * "sc" and "cd", sets and stores the time scale, builds the level pieces and chains initAmt track
 * segments after the first. Each frame it moves the "seq" segments and the distance marker left by
 * speed, replaces segments that pass despawnPoint through spawnNext, and damps the camera toward
 * its target. Key or touch input calls jump or flip, which act on the runner and the shared up
 * flag. runner calls back powerUp, targetColorChange and outOfLives.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using GameAnalyticsSDK;


public class game : MonoBehaviour {
	public bool setLivesZero;
	public Color color1;
    public Color color2;
    public bool isEnd;
    public bool isDone;
	public bool test;
    public bool tutorial;
    public int testSelection;
    public int initAmt;
    public float jumpForce;
    public GameObject runner;
    public Vector3 startPos;
    public GameObject checkpoint;
    public GameObject end;
    public int sequenceCounter = 0;
    public GameObject[] sequence;
	public GameObject[] sequencer;
    public float translate;
    GameObject last;
    public Vector2 sequencePosition;
    /// <summary>
    /// The newest segment. spawnNext attaches each new segment to its end marker, and runner reads
    /// its pausepos and rigRev.
    /// </summary>
    public GameObject init;
    public float width;
    public GameObject chunk;
	public float despawnPoint;
	public float spawnPoint;
	public float speed;
    public bool up = true;
	private Vector3 fp = new Vector3 (0f, 0f, 0f);
	private Vector3 lp = new Vector3 (0f, 0f, 0f);
	private float dragDistance;
	public float dampTime = 0.15F;
    public float dback;
	private Vector3 velocity = Vector3.zero;
	public Transform target;
	/// <summary>
	/// Seconds left in the background colour blend toward targetColor; targetColorChange sets it to
	/// colorTime and Update counts it down.
	/// </summary>
	float timeLeft;
	Color targetColor;
    public GameObject trail;
    public float fadeSpeedIn;
    public float fadeSpeedOut;
    public float maxvol;
    public bool fadein;
    public bool fadeout;
    public float deltax;
    /// <summary>
    /// Camera y of earlier frames; their difference drives the parallax shift of ps.
    /// </summary>
    float lpos;
    float cpos;
    public float paraScale;
    public GameObject ps; 
    public float colorTime;
    public float distance;
    public Color[] levelColors;
    /// <summary>
    /// Index into levelColors for the next targetColorChange; it wraps with modulo.
    /// </summary>
    public int lcc=0;
    public float zoomOut = 0;
    public float normSize;
    public float maxZoomOut;
    public GameObject[] lvlload;
    public GameObject color1obj;
    public GameObject color2obj;
    public GameObject sun;
    public GameObject moon;
    public int mbds;
    public GameObject tutBlock;
    public GameObject runnerPrefab;
    public GameObject checkp;
    public float checky;
    public float speedholder;
    public GameObject coin;
    public float powerZ;
    /// <summary>
    /// Extra zoom-out depth subtracted from powerZ: 0 on a first power-up, 0.5 when a power-up is
    /// taken during an active one.
    /// </summary>
    public float z2;
    public float normZ;
    public GameObject[] bag;
    public bool poweredup;
    public bool flagup = false;
    public GameObject endScreen;
    public GameObject gd1;
    public GameObject gd2;
    public Color imGey;
    public Color imGey2;
    public bool gey = false;
    bool geay = false;
    private Coroutine co;

    /// <summary>
    /// Number of segments before the end piece: 2 plus the saved level, so level 3 gives 5.
    /// </summary>
    public int lvllen;

    // Use this for initialization
    void Start () {

        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, "game");

        // Picks one background set per five levels and cycles through bag. Levels 1 to 5 give
        // index 0 and levels 6 to 10 give index 1; with three sets, level 16 gives (15/5)%3 = 0.
        Instantiate(bag[((PlayerPrefs.GetInt("level")-1)/5)%bag.Length], transform);

        // Resting camera depth that dragInCamera returns to.
        normZ = transform.position.z;
        speedholder = speed;
        mbds = 10;


        lvllen = 2 + PlayerPrefs.GetInt("level");

        isEnd = false;

        // The segment count starts from the saved "sc" value, and spawnNext compares it with
        // lvllen.
        sequenceCounter = PlayerPrefs.GetInt("sc");

        if (!tutorial)
        {
            // Time scale grows by 1/40 per level from 0.9 and is capped at 1.3: level 4 gives 1.0,
            // and level 16 or above reaches the cap. The value is kept in "ts" so landings and the
            // end of a power-up can restore it.
            PlayerPrefs.SetFloat("ts", Mathf.Min(0.9f + PlayerPrefs.GetInt("level") / 40f, 1.3f));
            Time.timeScale = Mathf.Min(0.9f + PlayerPrefs.GetInt("level") / 40f, 1.3f);
        }
        else
        {
            PlayerPrefs.SetInt("tut", 0);
            // tutorial.Start runs the tutorial at time scale 1, and a landing restores "ts".
            PlayerPrefs.SetFloat("ts", 1f);
        }

        //GenLvLs
        for (int i = 0; i < lvlload.Length; i++)
        {
            // Every level piece generates its content before any segment is spawned.
            lvlload[i].GetComponent<LevelGen>().GenerateLevel();
        }

        distance = PlayerPrefs.GetFloat("cd");

        fadein = true;
        fadeout = false;
        runner = GameObject.Find("runner");
        lpos = transform.position.y;
        cpos = lpos;
        // Update measures distance as camera x minus this marker's x, and the marker moves left
        // with the track. Offsetting it by the saved "cd" carries that distance into this run.
        Vector3 temp = GameObject.Find("distance object").transform.position;
        temp.x = transform.position.x - PlayerPrefs.GetFloat("cd");
        GameObject.Find("distance object").transform.position = temp;
        // The first segment is sequence[0], shifted left by its offset so it starts at startPos.
        // It becomes init, the anchor spawnNext chains from.
        init = Instantiate(sequence[0]);
        init.tag = "seq";
        lcc = 0;

        gd1 = GameObject.Find("grad");
        gd2 = GameObject.Find("grad1");

        // The gradient overlays start fully transparent; powerUp fades them in.
        gd1.GetComponent<SpriteRenderer>().material.color = Color.clear;
        gd2.GetComponent<SpriteRenderer>().material.color = Color.clear;


        startPos.x-=init.GetComponent<Sequence>().offset;
        init.transform.position = startPos;
		sequencer = GameObject.FindGameObjectsWithTag ("seq");
        dragDistance = Screen.height * 15 / 100; //dragDistance is 15% height of the screen
		GetComponent<Camera>().backgroundColor = color1;
		// Pre-spawns initAmt segments, each placed against the end of the one before.
		for(int i=0; i<initAmt; i++) {
			spawnNext();
		}
		// The camera takes the runner's x and y but keeps its own z.
		Vector3 rpos = runner.transform.position;
		rpos.z = transform.position.z;
		transform.position = rpos;
        normSize = GetComponent<Camera>().orthographicSize;

        // Defaults are written only when the keys are missing, so saved values survive.
        if (!PlayerPrefs.HasKey("highscore"))
        {
            PlayerPrefs.SetInt("highscore", 0);
        }
        if (!PlayerPrefs.HasKey("lives"))
        {
            PlayerPrefs.SetInt("lives", 25);
        }
        isDone = false;
    }

    /// <summary>
    /// Replaces the runner with a fresh prefab instance and copies the woosh, canvas and bubble
    /// references across. It places the new runner 1 unit left of the checkpoint at checky and
    /// moves despawnPoint to 70 units behind the camera.
    /// </summary>
    public void afterFade()
    {
        GameObject temp = Instantiate(runnerPrefab);
        temp.GetComponent<runner>().woosh = runner.GetComponent<runner>().woosh;
        temp.GetComponent<runner>().canvas = runner.GetComponent<runner>().canvas;
		temp.GetComponent<runner>().bubble = runner.GetComponent<runner>().bubble;
        despawnPoint = transform.position.x - 70f;
        runner = temp;
        runner.transform.position = new Vector3(checkp.transform.position.x - 1f, checky, runner.transform.position.z);
        up = true;
        isEnd = false;
    }

    /// <summary>
    /// Reports the run as completed with the distance, shows the end screen and hides Canvas1. The
    /// level drops by two, never below 0, and "crad" takes the float stored under the lowered
    /// level's number. From level 5, for example, it reads key "3" and saves level 3.
    /// </summary>
    public void outOfLives()
    {
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, "game", distance.ToString());
        Instantiate(endScreen);
        GameObject.Find("Canvas1").GetComponent<Canvas>().enabled = false;
        PlayerPrefs.SetFloat("crad", PlayerPrefs.GetFloat((PlayerPrefs.GetInt("level") - 2).ToString()));
        PlayerPrefs.SetInt("level",Mathf.Max(0,PlayerPrefs.GetInt("level") - 2));
    }

    // Update is called once per frame
	void Update () {

        // Inspector switch that resets the saved level, "crad" and "sc" once, then clears itself.
        if (setLivesZero)
        {
            setLivesZero = false;
            PlayerPrefs.SetInt("level", 1);
            PlayerPrefs.SetFloat("crad", 0);
            PlayerPrefs.SetFloat("sc", 0);
        }

        // Distance stops changing once the runner dies or isDone is set, so the last value is what
        // outOfLives reports.
        if (!runner.GetComponent<runner>().death && !isDone)
        {
            distance = transform.position.x - GameObject.Find("distance object").transform.position.x;
        }
		// In test mode, P drops a coin at the runner, parented to the level piece named after
		// testSelection-1.
		if(Input.GetKeyDown("p") && test) {
			GameObject temp=Instantiate(coin);
			temp.transform.position = runner.transform.position;
			temp.transform.parent=GameObject.Find("lvl ("+(testSelection-1)+")(Clone)").transform;
			temp.transform.localScale = new Vector3(0.00505427f,0.004955548f,0f);
		}
        

		// deltax is the camera's y change from the two previous frames, one frame behind. The
		// parallax layer ps moves sideways by that change times paraScale.
		deltax = cpos - lpos;
		ps.transform.Translate (new Vector3 (deltax * paraScale, 0, 0));
		lpos = cpos;
		cpos = transform.position.y;

        // The runner is tinted color2 while up and color1 otherwise.
        if (up)
        {
            runner.GetComponent<SpriteRenderer>().color = color2;
        }
        else
        {
            color1.a = 255;
            runner.GetComponent<SpriteRenderer>().color = color1;
        }
        GetComponent<Camera>().backgroundColor = color1;

        // Blends color1 toward targetColor by deltaTime/timeLeft each frame, which arrives after
        // timeLeft seconds. With 2 s left and a 0.5 s frame, a quarter of the gap closes. When no
        // more than one frame remains, it snaps to targetColor.
        if (timeLeft <= Time.deltaTime)
        {
            color1 = targetColor;
        }else{
		color1 = Color.Lerp(color1, targetColor, Time.deltaTime / timeLeft);
		timeLeft -= Time.deltaTime;
		}

		// Volume rises by 0.01*fadeSpeedIn per frame until it reaches maxvol.
		if(fadein) {
			if (GetComponent<AudioSource> ().volume < maxvol) {
				GetComponent<AudioSource> ().volume += 0.01f*fadeSpeedIn;
			} else {
				fadein=false;
			}
		}

		// Volume falls by 0.01*fadeSpeedOut per frame until it reads 0.
		if(fadeout) {
			if (GetComponent<AudioSource> ().volume != 0) {
				GetComponent<AudioSource> ().volume -= 0.01f*fadeSpeedOut;
			} else {
				fadeout=false;
			}
		}

		// Computes the world offset between the target and the viewport centre at the target's
		// depth, damps the camera toward it, then shifts the camera dback units left. This stops
		// once target is cleared, which runner does on death, or once isEnd is set.
		if(target!=null && !isEnd)
		{
			Vector3 targetPosition = GetComponent<Camera>().WorldToViewportPoint(target.position);
			Vector3 desiredPos;
			Vector3 difference = target.position - GetComponent<Camera>().ViewportToWorldPoint(new Vector3(0.5f, 0.5f, targetPosition.z));
			desiredPos=transform.position+difference;

			// Smoothly move the camera towards that target position
			transform.position = Vector3.SmoothDamp(transform.position, desiredPos, ref velocity, dampTime);
            Vector3 temps = transform.position;
            temps.x -= dback;
            transform.position = temps;

        }

		// Segments are looked up again each frame because spawnNext adds new ones, and the array
		// is fetched again after each replacement.
		GameObject[] sequencer = GameObject.FindGameObjectsWithTag ("seq");
		// While the runner lives, the distance marker and every segment move left at speed units
		// per second.
		if (!runner.GetComponent<runner>().death) {
			Vector3 pos = GameObject.Find ("distance object").transform.position;
			pos.x -= speed * Time.deltaTime;
			GameObject.Find ("distance object").transform.position = pos;
			for(int i=0; i<sequencer.Length; i++) {
	            if(sequencer[i]==null)
	            {
	                continue;
	            }
				pos = sequencer [i].transform.position;
				pos.x -= speed * Time.deltaTime;
				sequencer [i].transform.position = pos;
				// A segment whose start marker passes despawnPoint is destroyed, and one new
				// segment is spawned at the far end.
				if (sequencer[i].GetComponent<Sequence>().start.transform.position.x < despawnPoint) {
					Destroy(sequencer[i]);
					spawnNext();
					sequencer = GameObject.FindGameObjectsWithTag ("seq");
				}
			}
		}

		// Keys: X flips, Space jumps, R reloads the scene and C loads scene 0.
		if (Input.GetKeyDown ("x")) {
			flip();
		}
		if (Input.GetKeyDown ("space")) {
			jump();
		}
        if (Input.GetKeyDown("r"))
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        if (Input.GetKeyDown("c"))
        {
            SceneManager.LoadScene(0);
        }
        // A touch starting in the bottom half flips while up and jumps otherwise; in the top half
        // it jumps while up and flips otherwise. The tutorial component's down and up record these
        // presses.
        if (Input.touchCount==1) {
            Touch t = Input.GetTouch(0);
                if (t.phase == TouchPhase.Began)
                {
			if(t.position.y < Screen.height/2f) {
				if (up) {flip ();}
				else {jump();}
                        if (tutorial)
                        {
                            this.GetComponent<tutorial>().down();
                        }
			}
			else {
				if(up) {jump ();}
                        else { flip(); }
                        this.GetComponent<tutorial>().up();
			}
		
			
		}}
	}

	/// <summary>
	/// Marks the runner as jumping even in mid-air, but pushes it only when onGround. The force
	/// points down when flipped and up otherwise.
	/// </summary>
	void jump(){
        if (runner.GetComponent<runner>().death)
            return;
		runner.GetComponent<runner> ().jumping = true;
		if (!runner.GetComponent<runner> ().onGround)
			return;
        runner.GetComponent<AudioSource>().Play();
		if (!up) {
			runner.GetComponent<Rigidbody2D>().AddForce (Vector2.down * jumpForce);	
		} else {
			runner.GetComponent<Rigidbody2D>().AddForce (Vector2.up * jumpForce);
		}
	}

	/// <summary>
	/// A flip is refused when the runner is dead, on a platform, off the ground or when canFlip is
	/// false. Otherwise it inverts gravity and woosher, moves the runner by translate toward the
	/// other side, and mirrors its sprite and y scale. It sets animator state -1 when leaving up
	/// and 0 when returning. up is toggled last, so every branch above sees the side before the
	/// flip.
	/// </summary>
	void flip() {
		if (runner.GetComponent<runner> ().death)
			return;
		if (runner.GetComponent<runner> ().onPlat)
			return;
		if (!runner.GetComponent<runner> ().onGround||!runner.GetComponent<runner> ().canFlip)
			return;
        runner.GetComponent<AudioSource>().Play();
        runner.GetComponent<Rigidbody2D>().gravityScale  *= -1;
        runner.GetComponent<runner>().woosher *= -1;
        // Also sets color1 to translucent white, or color2 to translucent black, and paints the
        // runner's material with it.
        if (up) {
			runner.transform.Translate (new Vector3 (0, translate, 0));
            color1 = Color.white;
            color1.a = 0.6f;
            runner.GetComponent<SpriteRenderer>().material.color = color1;
		} else {
			runner.transform.Translate (new Vector3(0, -translate,0));
            color2 = Color.black;
            color2.a = 0.8f;
            runner.GetComponent<SpriteRenderer>().material.color = color2;
        }

        Vector3 temp = runner.transform.localScale;
		temp.y = -temp.y;
        runner.GetComponent<SpriteRenderer>().flipX = !runner.GetComponent<SpriteRenderer>().flipX;
        if (up) runner.GetComponent<runner>().state = -1;
        else runner.GetComponent<runner>().state = 0;
        runner.GetComponent<Animator>().SetInteger("state",runner.GetComponent<runner>().state);
		runner.transform.localScale = temp;
        // Outside a power-up the particles share the runner's material, so they show the new
        // colour.
        if (!poweredup)
        {
            runner.GetComponent<runner>().parts.GetComponent<ParticleSystemRenderer>().material = runner.GetComponent<SpriteRenderer>().material;
        }
        up = !up;
	}

	/// <summary>
	/// Indices start at 1 because sequence[0] is the start/filler piece. After lvllen the end piece
	/// spawns once, then fillers follow. Outside test mode, segments with difficulty*7 above the
	/// level are rerolled, e.g. difficulty 2 needs level 14. At least one segment must qualify, or
	/// the recursion never ends.
	/// </summary>
	GameObject spawnNext() {

        sequenceCounter++;
	
        // Integer Random.Range excludes its maximum, so seq lies between 1 and sequence.Length-1.
        int seq = UnityEngine.Random.Range(1, sequence.Length);
        GameObject temp;
        if (!tutorial)
        {
            if (test)
            {
                seq = testSelection;
            }
            if (sequenceCounter >= lvllen && !flagup)
            {
                temp = Instantiate(end);
                flagup = true;
            }
            else if (sequenceCounter >= lvllen)
            {
                temp = Instantiate(sequence[0]);
            }
            else
            {
                if (test || sequence[seq].GetComponent<LevelGen>().difficulty * 7 <= PlayerPrefs.GetInt("level"))
                {

                    temp = Instantiate(sequence[seq]);
                }
                else
                {
                    // The counter is undone before retrying, so a rerolled segment is not counted
                    // twice.
                    sequenceCounter--;
                    return spawnNext();
                }
            }
        }
        else
        {
            // Tutorial runs spawn tutBlock while the count is at most 1, and end pieces after
            // that.
            if (sequenceCounter <= 1)
            {
                temp = Instantiate(tutBlock);
            }
            else
            {
                temp = Instantiate(end);
            }
        }
		temp.tag = "seq";
        // The new segment first goes length*width to the right of init. It is then shifted so its
        // start marker lands on init's end marker; if its start sits 0.5 above that end, tempPos.y
        // drops by 0.5.
        Vector2 tempPos = init.transform.position;
        tempPos.x += init.GetComponent<Sequence>().length * width;
        temp.transform.position = tempPos;
        tempPos.y -= temp.GetComponent<Sequence>().start.transform.position.y - init.GetComponent<Sequence>().end.transform.position.y;
        tempPos.x -= temp.GetComponent<Sequence>().start.transform.position.x - init.GetComponent<Sequence>().end.transform.position.x;

        temp.transform.position = tempPos;
        // The new segment becomes the anchor for the next spawn and the segment runner reads.
        init = temp;
        return init;
    }

	/// <summary>
	/// Steps through levelColors in order, wrapping after the last, and restarts the colorTime
	/// blend; once the runner is dead the target is black instead. During a power-up, runner calls
	/// this every 0.1 s.
	/// </summary>
	public void targetColorChange(){
		targetColor = levelColors [lcc];
		lcc++;
		lcc %= levelColors.Length;
		timeLeft = colorTime;
		if(runner.GetComponent<runner>().death) targetColor = new Color(0,0,0);
	}

    GameObject getNextSequence(int sel)
    {
        GameObject temp = Instantiate(sequence[sel]);
        temp.tag = "seq";
        last = temp;
        return temp;
    }

    /// <summary>
    /// StopAllCoroutines ends any earlier fade, zoom or powerOut timer, so the five-second window
    /// starts over. A first power-up raises the time scale 0.2 above "ts" and fades the gradients
    /// from clear to imGey. One taken during an active power-up sets z2 and gey and fades from the
    /// current gradient colour to imGey2.
    /// </summary>
    public void powerUp()
    {
        StopAllCoroutines();
        if (!poweredup)
        {
            Time.timeScale = PlayerPrefs.GetFloat("ts") + 0.2f;
            z2 = 0;
            StartCoroutine(fadeGradient(gd1, Color.clear, imGey));
            StartCoroutine(fadeGradient(gd2, Color.clear, imGey));
        }
        else
        {
            z2 = 0.5f;
            gey = true;
            StartCoroutine(fadeGradient(gd1, gd1.GetComponent<SpriteRenderer>().material.color, imGey2));
            StartCoroutine(fadeGradient(gd2, gd1.GetComponent<SpriteRenderer>().material.color, imGey2));
        }
        poweredup = true;
        StartCoroutine(dragOutCamera());
        StartCoroutine(powerOut());
        
    }

    /// <summary>
    /// Resets z2 and moves the camera back toward normZ. The gradients fade to clear only when
    /// poweredup is already false, as powerOut makes it before calling here.
    /// </summary>
    public void powerDown()
    {
        z2 = 0;
        StartCoroutine(dragInCamera());
        if (!poweredup)
        {
            StartCoroutine(fadeGradient(gd1, gd1.GetComponent<SpriteRenderer>().material.color, Color.clear));
            StartCoroutine(fadeGradient(gd2, gd1.GetComponent<SpriteRenderer>().material.color, Color.clear));
        }
    }

    IEnumerator fadeGradient(GameObject g, Color from, Color to)
    {
        // Steps by twice the frame's unscaled time, so the fade takes half a real second.
        for(float f = 0f; f < 1f; f += Time.unscaledDeltaTime * 2)
        {
            g.GetComponent<SpriteRenderer>().material.color = Color.Lerp(from, to, f);
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Five seconds of unscaled time, so slow motion does not lengthen it. It ends early if isEnd
    /// is set. At its end the time scale goes back to "ts".
    /// </summary>
    IEnumerator powerOut()
    {

        for (float f = 0f; f < 5f; f += Time.unscaledDeltaTime)
        {
            if (isEnd)
            {
                break;
            }
            yield return null;
        }

        runner.GetComponent<runner>().powerup = false;
        poweredup = false;
        Time.timeScale = PlayerPrefs.GetFloat("ts");
        powerDown();
        gey = false;

        yield return null;

    }

    /// <summary>
    /// Pulls the camera back at 1.5 units per real second until z reaches powerZ - z2. With powerZ
    /// -12 and z2 0.5, it stops once z is at or below -12.5.
    /// </summary>
    IEnumerator dragOutCamera()
    {
        while (transform.position.z > powerZ - z2)
        {
            Vector3 temp = transform.position;
            temp.z -= Time.unscaledDeltaTime * 1.5f;
            transform.position = temp;
            yield return null;
        }
    }

    /// <summary>
    /// Moves the camera forward at 1 unit per real second until z reaches normZ.
    /// </summary>
    IEnumerator dragInCamera()
    {
        while (transform.position.z < normZ)
        {
            Vector3 temp = transform.position;
            temp.z += Time.unscaledDeltaTime * 1f;
            transform.position = temp;
            yield return null;
        }
            
    }
}
