/*
 * Shows one promotion entry: Init copies the data's sprite, optional border colour and sibling
 * order onto the view and any effect, and a click opens the stored link.
 */
using UnityEngine;
using UnityEngine.UI;

public class PromotionItemView : MonoBehaviour {

    public Image imagePromotion;
    public Image imageBorder;

    public PromotionItemViewData data;
    public MainItemFx fx;

    public bool isSetBorderColor;

    public void Init(PromotionItemViewData data)
    {
        this.data = data;
        imagePromotion.sprite = data.sprite;
        if(isSetBorderColor)
            imageBorder.color = data.color;
        // The index sets the position among siblings, so it orders entries under the same parent.
        transform.SetSiblingIndex(data.index);

        if(fx != null)
        {
            fx.color = data.color;
            fx.SetColor(data.color);
            fx.image.sprite = data.sprite;
        }
    }

    public void OnClick()
    {
        Application.OpenURL(data.appUrl);
    }
}

[System.Serializable]
public class PromotionItemViewData
{
    public string appUrl;
    public Sprite sprite;
    public int index;
    public Color color;
}
