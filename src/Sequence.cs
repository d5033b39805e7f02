/*
 * Holds inspector-set sequence values, object references and a static dp; Start and Update do
 * nothing.
 */
using UnityEngine;

public class Sequence : MonoBehaviour
{
	public int length;

	public float offset;

	public float pausepos;

	public float rigRev;

	public GameObject start;

	public GameObject end;

	public static float dp;

	public GameObject cam;

	private void Start()
	{
	}

	private void Update()
	{
	}
}
