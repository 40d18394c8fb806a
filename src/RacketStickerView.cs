using UnityEngine;

/// <summary>Shows a bat with the sticker chosen for it.</summary>
public class RacketStickerView : MonoBehaviour
{
    public Renderer[] batRenderers;

    public void SetTexture1(int stickerId, int batIndex)
    {
        batRenderers[batIndex].material.mainTexture = DataManager.instance.batsData.bats[batIndex].stickers[stickerId].texture;
    }
}
