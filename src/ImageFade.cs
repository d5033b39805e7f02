using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the Image beside it in, from transparent to opaque over one second of unscaled time.
/// </summary>
public class ImageFade : MonoBehaviour {

    public void OnButtonClick()
    {
        StartCoroutine(FadeImage());
    }

    IEnumerator FadeImage()
    {
        Image img = GetComponent<Image>();
        Color c = img.color;
        for (float i = 0f; i < 1f; i += Time.unscaledDeltaTime)
        {
            c.a = i;
            img.color = c;
            yield return null;
        }
        c.a = 1f;
        img.color = c;
    }
}
