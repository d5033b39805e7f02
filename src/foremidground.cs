/*
 * Builds a row of hill copies after a template and recycles them so the scenery appears endless.
 * The queue holds the copies from oldest to newest, and last tracks the rightmost one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class foremidground : MonoBehaviour
{
    public GameObject hill;
    private GameObject last;
    private Queue<GameObject> hillz;
    public int length;
    // Use this for initialization
    void Start()
    {
        hillz = new Queue<GameObject>();
        last = hill;
        for (int i = 0; i < length; i++)
        {
            GameObject nhill = Instantiate(last, transform.parent.transform);
            // Each copy starts at the previous one and is shifted by its own width, so the copies
            // sit edge to edge.
            nhill.transform.Translate(new Vector3(1, 0, 0) * nhill.GetComponent<SpriteRenderer>().bounds.size.x);
            last = nhill;
            hillz.Enqueue(nhill);
        }
    }

    void repositionElement()
    {
        GameObject h = hillz.Dequeue();
        Vector3 pos = last.transform.position;
        pos.x += h.GetComponent<SpriteRenderer>().bounds.size.x;
        h.transform.position = pos;
        last = h;
        hillz.Enqueue(h);
    }

    // Update is called once per frame
    void Update()
    {
        // ToArray snapshots the queue because repositionElement changes it; any hill past -100
        // moves the head after last, e.g. last at 50 with width 10 gives 60.
        foreach (GameObject h in hillz.ToArray())
        {
            if (h.transform.localPosition.x < -100)
            {
                repositionElement();
            }
        }
    }
}
