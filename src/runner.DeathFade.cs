/*
 * Tracks ground contact and runs the death fade. While alive, each collision frame marks the
 * runner grounded, sets the Animator state, allows flipping except against layer 8 and keeps its
 * audio looping; onDeath flags the game as ended and fades the material out.
 */
using System;
using System.Collections;
using UnityEngine;

public partial class runner : MonoBehaviour
{
	public float counter;

	public float cameraSpeed;

	public float wooshCoeficient;

	public float wooshGood;

	public float bubbleCo;

	public float bubbleG;

	public float cp1;

	public float cp2;

	public float jumpTime;

	public float jumpCnt;

	public float zoomspeed;

	public float maxZoom;

	public float startZoom;

	private float vol;

	public int coincounter;

	public Material xx;

	private void OnCollisionStay2D(Collision2D coll)
	{
		if (!this.death)
		{
			this.onGround = true;
			GetComponent<Animator>().SetInteger("state", this.state);
			this.canFlip = true;
			if (coll.gameObject.layer.Equals(8))
			{
				this.canFlip = false;
			}
			GetComponent<AudioSource>().loop = true;
			if (!GetComponent<AudioSource>().isPlaying)
			{
				GetComponent<AudioSource>().Play();
			}
		}
	}

	public void onDeath()
	{
		GameObject.Find("Main Camera").GetComponent<game>().isEnd = true;
		StartCoroutine(this.Fade());
	}

	private IEnumerator Fade()
	{
		Material mat = GetComponent<Renderer>().material;
		// Alpha falls by half the unscaled frame time each frame, so a fully opaque material fades
		// in about two seconds even when timeScale is zero.
		for (float i = mat.color.a; i >= 0f; i -= Time.unscaledDeltaTime / 2f)
		{
			Color cc = mat.color;
			cc.a = i;
			mat.color = cc;
			GetComponent<Renderer>().material = mat;
			yield return null;
		}
		GameObject main = GameObject.Find("Main Camera");
		// With no lives left this calls outOfLives; otherwise distance returns to the checkpoint's
		// saved value, speed to speedholder and the camera target to the runner's cameracenter,
		// and this object is destroyed.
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
			Destroy(gameObject);
		}
		yield return null;
	}
}
