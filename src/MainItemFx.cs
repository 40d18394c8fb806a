/*
 * On enable, tints every item's particle system with `color` and starts an endless loop. Each pass
 * hides the particles, waits a random 4 to 7 seconds, shows them, and sweeps each one from its
 * `start` to its `end` transform along `curve` over `time` seconds, then hides them again. If an
 * image is assigned, its alpha is zeroed once at the start, and after each sweep a second
 * coroutine fades it by `alphaCurve`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainItemFx : MonoBehaviour
{
    public Color color;
    public AnimationCurve curve, alphaCurve;
    public float time;
    public MainItemFxTemplate[] items;
    public Image image;
    //---Enable/Disable

    void OnEnable()
    {
        SetColor(color);
        StartCoroutine(DoFx());
    }

    IEnumerator DoFx()
    {
        ResetImageColor();
        SetEmmision(false);
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(4f, 7f));
            SetEmmision(true);
            float i = 0f;
            // The step makes `i` reach 1 after `time` seconds; for example, a `time` of 2 gives a
            // rate of 0.5, about 120 frames at 60 fps.
            float rate = 1 / time;
            while (i < 1)
            {
                i += Time.deltaTime * rate;
                for (int j = 0; j < items.Length; j++)
                {
                    items[j].ps.transform.position = Vector3.Lerp(items[j].start.position, items[j].end.position, curve.Evaluate(i));
                }
                yield return 0;
            }
            SetEmmision(false);
            if (image != null)
            {
                 // This runs alongside the loop, and its 0.75 s fade ends before the next wait of
                 // at least 4 s is over.
                 StartCoroutine(DoImageFx());
            }
        }
    }

    IEnumerator DoImageFx()
    {
        float i = 0f;
        float rate = 1 / 0.75f;
        Color c = image.color;
        while(i<1)
        {
            i+= Time.deltaTime * rate;
            // On the last frame `i` can pass 1, so the final alpha is the curve sampled just past
            // its end.
            c.a = alphaCurve.Evaluate(i);
            image.color = c;
            yield return null;
        }
    }

    void ResetImageColor()
    {
        if (image == null)
        {
            return;
        }

        var col = image.color;
        col.a = 0;
        image.color = col;
    }

    public void SetColor(Color c)
    {
        for (int i = 0; i < items.Length; i++)
        {
            // This only affects particles emitted from now on.
            items[i].ps.startColor = c;
        }
    }

    public void SetImage(Image i)
    {
        image = i;
    }

    void SetEmmision(bool emmision)
    {
         for (int i = 0; i < items.Length; i++)
        {
            // Emission is switched by activating or deactivating the particle systems'
            // GameObjects.
            items[i].ps.gameObject.SetActive(emmision);
        }
    }
}

/// <summary>
/// One particle item of the effect, swept from start to end.
/// </summary>
[System.Serializable]
public class MainItemFxTemplate
{
    public ParticleSystem ps;
    public Transform start, end;
}
