using System;
using System.Collections;
using UnityEngine;

public class runner : MonoBehaviour
{
	public bool canFlip;

	public bool onGround;

	public bool death;

	public float counter;

	public bool onPlat;

	public GameObject woosh;

	public GameObject parts;

	public GameObject canvas;

	public GameObject bubble;

	public float cameraSpeed;

	public float wooshCoeficient;

	public float wooshGood;

	public float bubbleCo;

	public float bubbleG;

	public float cp1;

	public float cp2;

	public bool jumping;

	public float jumpTime;

	public float jumpCnt;

	public float woosher;

	public float zoomspeed;

	public float maxZoom;

	public float startZoom;

	public int state;

	private float vol;

	public int coincounter;

	public bool powerup;

	public Material xx;

	private void Start()
	{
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
		this.vol = base.GetComponent<AudioSource>().volume;
		this.coincounter = 0;
		base.GetComponent<AudioSource>().volume = 0f;
		this.xx = this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial;
		Time.timeScale = 1.2f;
		GameObject.Find("Main Camera").GetComponent<game>().runner = base.gameObject;
		GameObject.Find("Canvas1").GetComponent<uicontrol>().extra = 0f;
	}

	private void Update()
	{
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
		this.parts.GetComponent<ParticleSystemRenderer>().trailMaterial = base.GetComponent<SpriteRenderer>().material;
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
		if (base.GetComponent<AudioSource>().volume < this.vol)
		{
			base.GetComponent<AudioSource>().volume += Time.deltaTime / 5f;
		}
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
		if (this.death)
		{
			base.GetComponent<Animator>().SetInteger("state", 2);
			this.counter += Time.deltaTime;
			base.GetComponent<AudioSource>().loop = false;
			GameObject.Find("Main Camera").GetComponent<game>().fadeout = true;
			GameObject.Find("Main Camera").GetComponent<game>().target = null;
			ParticleSystem.MainModule main = this.parts.GetComponent<ParticleSystem>().main;
			main.startColor = new Color(0f, 0f, 0f, 0f);
			GameObject.Find("Main Camera").GetComponent<game>().powerDown();
		}
	}

	private void OnCollisionEnter2D(Collision2D coll)
	{
		if (!this.death)
		{
			if (coll.gameObject.layer.Equals(8))
			{
				this.onPlat = true;
			}
			this.onGround = true;
			base.GetComponent<Animator>().SetInteger("state", this.state);
			this.canFlip = true;
			if (coll.gameObject.layer.Equals(8))
			{
				this.canFlip = false;
			}
			base.GetComponent<AudioSource>().loop = true;
			Time.timeScale = PlayerPrefs.GetFloat("ts");
		}
	}

	private void OnCollisionStay2D(Collision2D coll)
	{
		if (!this.death)
		{
			this.onGround = true;
			base.GetComponent<Animator>().SetInteger("state", this.state);
			this.canFlip = true;
			if (coll.gameObject.layer.Equals(8))
			{
				this.canFlip = false;
			}
			base.GetComponent<AudioSource>().loop = true;
			if (!base.GetComponent<AudioSource>().isPlaying)
			{
				base.GetComponent<AudioSource>().Play();
			}
		}
	}

	private void OnCollisionExit2D(Collision2D coll)
	{
		if (!this.death)
		{
			if (coll.gameObject.layer.Equals(8))
			{
				this.onPlat = false;
			}
			this.onGround = false;
			base.GetComponent<Animator>().SetInteger("state", 1);
			this.canFlip = false;
			base.GetComponent<AudioSource>().loop = false;
		}
	}

	public void onDeath()
	{
		Vector2 vector = base.gameObject.transform.position;
		bool flag = GameObject.Find("Main Camera").GetComponent<game>().up;
		GameObject.Find("Main Camera").GetComponent<game>().isEnd = true;
		base.StartCoroutine(this.Fade());
	}

	private IEnumerator Fade()
	{
		Material mat = base.GetComponent<Renderer>().material;
		for (float i = mat.color.a; i >= 0f; i -= Time.unscaledDeltaTime / 2f)
		{
			Color cc = mat.color;
			cc.a = i;
			mat.color = cc;
			base.GetComponent<Renderer>().material = mat;
			yield return null;
		}
		GameObject main = GameObject.Find("Main Camera");
		if (PlayerPrefs.GetInt("lives") < 1)
		{
			main.GetComponent<game>().outOfLives();
			yield return null;
		}
		else
		{
			GameObject.Find("Main Camera").GetComponent<game>().distance = GameObject.Find("Main Camera").GetComponent<game>().checkp.GetComponent<checkpoint>().savedDist;
			GameObject.Find("Main Camera").GetComponent<game>().speed = GameObject.Find("Main Camera").GetComponent<game>().speedholder;
			main.GetComponent<game>().afterFade();
			main.GetComponent<game>().target = GameObject.Find("Main Camera").GetComponent<game>().runner.transform.Find("cameracenter");
			UnityEngine.Object.Destroy(base.gameObject);
		}
		yield return null;
	}
}
