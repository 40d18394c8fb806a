/*
 * A balloon that hides when popped and, when isRespawn is set, shows again after respawnTime real
 * seconds with a quick grow-in. Init stores its grid cell and handler and then shows it. DestroyMe
 * hides it and starts the respawn coroutine.
 */
using UnityEngine;
using System.Collections;

public class BalloonObject : HitableObject
{
    public BalloonType type;
    public GameObject goVisuals;

    public bool isAlive;
    public BalloonHandler balloonHandler;
    public int row;
    public int col;

    public bool isRespawn;
    public float respawnTime;

    public virtual void Init(int row,int col, BalloonHandler balloonHandler,bool isRespawn,float respawnTime)
    {
        this.row = row;
        this.col = col;
        this.balloonHandler = balloonHandler;

        this.isRespawn = isRespawn;
        this.respawnTime = respawnTime;

        GenerateMe();
    }

    /// <summary>
    /// Does nothing here; each colour subclass overrides it to pop the balloon.
    /// </summary>
    public override void OnHit()
    {
        
    }

    public void GenerateMe()
    {
        goVisuals.SetActive(true);
        isAlive = true;
    }

    public void DestroyMe()
    {
        goVisuals.SetActive(false);
        isAlive = false;

        Respawn();
    }

    public void Respawn()
    {
        if (isRespawn)
        {
            StartCoroutine(DoRespawn());
        }
    }

    IEnumerator DoRespawn()
    {
        // The wait uses real time, so respawn timing ignores Time.timeScale.
        yield return new WaitForSecondsRealtime(respawnTime);
        GenerateMe();
        StartCoroutine(DoScaleUp());
    }

    IEnumerator DoScaleUp()
    {
        float i = 0;
        float rate = 5;
        // The balloon grows by 5 per unscaled second, reaching full size in about 0.2 s. The last
        // step can pass 1, so the scale is set to exactly one afterwards.
        while (i < 1)
        {
            i += Time.unscaledDeltaTime * rate;
            goVisuals.transform.localScale = Vector3.one * i;
            yield return null;
        }
        goVisuals.transform.localScale = Vector3.one;
    }
}
