/*
 * Plays a tiled reveal effect over a 14-by-9 grid of UISprite tiles. Columns fade, grow and spin
 * in one after another, hold, then fade, shrink and spin back out in the same order. Awake gathers
 * the tiles row by row into alphaSprites, and StartAnimation, run on each enable, picks random
 * spin axes and hides every tile. FadeInAndOut then staggers per-tile AnimateAlpha and
 * AnimateReverseAlpha coroutines across the columns. All tile coroutines share x, y and z, so
 * these fields fix the spin axes for a whole run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FadeAnimation : MonoBehaviour
{
    private const int ANIMATION_COLUMS = 14;
    private const int ANIMATION_ROWS = 9;

    public List<UISprite> alphaSprites;
    public Curve rotationCurve;
    public Curve rotationCurve1;
    public int x;
    public int y;
    public int z;

    void Awake()
    {
        // Rows are read by name as "Row1", "Row2"… in order. FadeInAndOut indexes row*14 + column, so
        // every row must hold exactly 14 sprites and there must be 9 rows (126 in total).
        alphaSprites = new List<UISprite>();
        for (int j = 0; j < transform.GetChild(0).childCount; j++)
        {
            Transform row = transform.GetChild(0).FindChild("Row" + (j + 1));

            for (int i = 0; i < row.childCount; i++)
            {
                alphaSprites.Add(row.GetChild(i).GetComponent<UISprite>());
            }
        }
    }

    void OnEnable()
    {
        StartAnimation();
    }

    public void StartAnimation()
    {
        // Random.Range with int bounds excludes the maximum, so each axis flag is 0 or 1. For
        // example, x=1, y=0, z=1 spins each tile to (360, 0, 360), ending at the same visible
        // orientation it started from.
        x = Random.Range(0, 2) == 1 ? 1 : 0;
        y = Random.Range(0, 2) == 1 ? 1 : 0;
        z = Random.Range(0, 2) == 1 ? 1 : 0;

        // Every tile is made transparent first, so columns the sweep has not reached yet stay
        // invisible.
        foreach (UISprite sprite in alphaSprites)
        {
            Color color = sprite.color;
            color.a = 0;
            sprite.color = color;
        }

        StartCoroutine(FadeInAndOut());
    }

    IEnumerator LoopAnimation()
    {
        x = Random.Range(0, 2) == 1 ? 1 : 0;
        y = Random.Range(0, 2) == 1 ? 1 : 0;
        z = Random.Range(0, 2) == 1 ? 1 : 0;

        foreach (UISprite sprite in alphaSprites)
        {
            Color color = sprite.color;
            color.a = 0;
            sprite.color = color;
        }

        StartCoroutine(FadeInAndOut());

        yield return new WaitForSeconds(3.5f);

        // After 3.5 s this coroutine starts a fresh copy of itself, which re-rolls the axes and
        // starts another pass.
        StartCoroutine(LoopAnimation());
    }

    IEnumerator FadeInAndOut()
    {
        int j = 0;
        // Tile index is row × 14 + column; for example, row 2, column 3 is index 31. The 14
        // columns start 0.05 s apart, so the sweep takes 0.7 s, and each tile animates over 1 s.
        for (int i = 0; i < ANIMATION_COLUMS; i++)
        {
            for (j = 0; j < ANIMATION_ROWS; j++)
            {
                StartCoroutine(AnimateAlpha(1f, alphaSprites[j * ANIMATION_COLUMS + i]));
            }
            yield return new WaitForSeconds(0.05f);
        }

        // The 2 s hold starts after the last column is launched, so the fade-out of column 0
        // begins about 2.7 s after the run starts.
        yield return new WaitForSeconds(2f);

        j = 0;
        for (int i = 0; i < ANIMATION_COLUMS; i++)
        {
            for (j = 0; j < ANIMATION_ROWS; j++)
            {
                StartCoroutine(AnimateReverseAlpha(1f, alphaSprites[j * ANIMATION_COLUMS + i]));
            }
            yield return new WaitForSeconds(0.05f);
        }
    }

    IEnumerator AnimateAlpha(float time, UISprite sprite)
    {
        // The tile is reactivated here because AnimateReverseAlpha deactivates it at the end of
        // the previous run.
        sprite.gameObject.SetActive(true);
        Color color = sprite.color;
        color.a = 0;
        sprite.color = color;
        float i = 0;
        float rate = 1 / time;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            color.a = Mathf.Lerp(0, 1, rotationCurve.curve.Evaluate(i));
            sprite.color = color;
            sprite.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, rotationCurve.curve.Evaluate(i));
            // eulerAngles sets the world rotation, not the rotation relative to the parent.
            sprite.transform.eulerAngles = Vector3.Lerp(Vector3.zero, new Vector3(x * 360, y * 360, z * 360), rotationCurve.curve.Evaluate(i));
            yield return 0;
        }
    }

    IEnumerator AnimateReverseAlpha(float time, UISprite sprite)
    {
        Color color = sprite.color;
        color.a = 1;
        sprite.color = color;

        float i = 0;
        float rate = 1 / time;
        while (i < 1)
        {
            i += rate * Time.deltaTime;
            color.a = Mathf.Lerp(1, 0, rotationCurve1.curve.Evaluate(i));
            sprite.color = color;
            sprite.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, rotationCurve1.curve.Evaluate(i));
            sprite.transform.eulerAngles = Vector3.Lerp(new Vector3(x * 360, y * 360, z * 360), Vector3.zero, rotationCurve1.curve.Evaluate(i));
            yield return 0;
        }
        // Each tile is hidden once it has fully faded out, and stays hidden until the next
        // AnimateAlpha reactivates it.
        sprite.gameObject.SetActive(false);
    }
}
