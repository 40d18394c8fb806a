/*
 * Shows a list of promotion items, first built from cached data on start and then refreshed
 * through a chain of callbacks. Cached entries come from JSON in PlayerPrefs plus PNG files under
 * the persistent data path. A successful data callback resets the image index and the collected
 * view data. Image callbacks then fill one view entry per data entry, in order. After the last
 * one, the version, data and images are written to disk and the views are rebuilt.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class PromotionManager : MonoBehaviour
{
    public List<PromotionItemView> items = new List<PromotionItemView>();
    public PromotionItemView prefabItem;
    public Transform parent;
    /// <summary>
    /// Latest promotion list; its entries are matched by position with viewData and imageGetIndex.
    /// </summary>
    List<PromotionData> data = new List<PromotionData>();
    List<PromotionItemViewData> viewData = new List<PromotionItemViewData>();
    string version;
    /// <summary>
    /// Position in data of the image currently being fetched; reset to 0 for each new list.
    /// </summary>
    int imageGetIndex;
    string PROMOTION_IMAGE_PATH;

    void Awake()
    {
        // Awake runs before Start, so the path is set before SetViewFromLocalData reads images
        // from it.
        PROMOTION_IMAGE_PATH = Application.persistentDataPath + "/PromotionImage/";
    }

    // Use this for initialization
    void Start ()
    {
        SetViewFromLocalData();
        Invoke("StartProcess", 5f);
    }

    void StartProcess()
    {
    }

    void OnPromotionApiVersion(bool isSuccess, string version)
    {
        if (isSuccess)
        {
            if (PlayerPrefs.GetString("PromotionApiVersion", string.Empty) != version)
            {
                Debug.Log("OnPromotionApiVersion diff");
                // Only a changed version is kept, and SaveDataLocally later stores it as the
                // cached version.
                this.version = version;
            }
            else
            {
                Debug.Log("OnPromotionApiVersion same");
            }
        }
    }

    void OnPromotionData(bool isSuccess, List<PromotionData> data)
    {
        if (isSuccess)
        {
            this.data = data;
            // An empty list is stored but starts no image fetch, so nothing is saved and the shown
            // items stay as they are.
            if (data.Count > 0)
            {
                imageGetIndex = 0;
                viewData.Clear();
                GetPromotionImage();
            }
        }
    }

    void GetPromotionImage()
    {
    }

    void OnPromotionImage(bool isSuccess, Sprite sprite)
    {
        if (isSuccess)
        {
            PromotionItemViewData viewData = new PromotionItemViewData();
            viewData.appUrl = data[imageGetIndex].appUrl;
            viewData.sprite = sprite;
            viewData.index = data[imageGetIndex].index;
            viewData.color = CustomColor.ToColor(data[imageGetIndex].color);
            this.viewData.Add(viewData);
            // With 3 entries, for example, saving and rebuilding happen when the index is 2. A
            // failed image adds nothing and stops the chain, so nothing is saved.
            if (imageGetIndex == data.Count - 1)
            {
                SaveDataLocally();
                SetPromotionView(this.viewData);
            }
            else
            {
                imageGetIndex++;
                GetPromotionImage();
            }
        }
    }

    void SaveDataLocally()
    {
        PlayerPrefs.SetString("PromotionApiVersion", version);
        PlayerPrefs.SetString("PromotionData", Newtonsoft.Json.JsonConvert.SerializeObject(data));

        if (Directory.Exists(PROMOTION_IMAGE_PATH))
        {
            DirectoryInfo dir = new DirectoryInfo(PROMOTION_IMAGE_PATH);
            // The recursive delete removes images of earlier lists whose file names no longer
            // appear.
            dir.Delete(true);
        }
        Directory.CreateDirectory(PROMOTION_IMAGE_PATH);

        for (int i = 0; i < data.Count; i++)
        {
            // Needs viewData to hold one entry per data entry in the same order, as
            // OnPromotionImage builds it.
            SaveTexture(viewData[i].sprite.texture, PROMOTION_IMAGE_PATH + data[i].imgPath);
        }
    }

    void SaveTexture(Texture2D texture, string path)
    {
        File.WriteAllBytes(path, texture.EncodeToPNG());
    }

    void SetPromotionView(List<PromotionItemViewData> viewData)
    {
        StartCoroutine(WaitAndSetPromotionView(viewData));
    }

    IEnumerator WaitAndSetPromotionView(List<PromotionItemViewData> viewData)
    {
        if (items.Count > 0)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Destroy(items[i].gameObject);
            }
            items.Clear();
            // Waits a frame so the destroyed items are gone before new ones are added under
            // parent.
            yield return 0;
        }

        for (int i = 0; i < viewData.Count; i++)
        {
            PromotionItemView item =  Instantiate<PromotionItemView>(prefabItem, parent, false);
            item.Init(viewData[i]);
            item.gameObject.SetActive(true);
            items.Add(item);
        }
    }

    void SetViewFromLocalData()
    {
        var json = PlayerPrefs.GetString("PromotionData", string.Empty);
        if (!string.IsNullOrEmpty(json))
        {
            Debug.Log("SetViewFromLocalData");
            var list = Newtonsoft.Json.JsonConvert.DeserializeObject<List<PromotionData>>(json);
            var viewDataList = new List<PromotionItemViewData>();
            for (int i = 0; i < list.Count; i++)
            {
                PromotionItemViewData viewData = new PromotionItemViewData();
                viewData.appUrl = list[i].appUrl;
                // A missing image file gives a null sprite; the entry is still shown.
                viewData.sprite = LoadSprite(PROMOTION_IMAGE_PATH + list[i].imgPath);
                viewData.index = list[i].index;
                viewData.color = CustomColor.ToColor(list[i].color);
                viewDataList.Add(viewData);
            }
            SetPromotionView(viewDataList);
        }
    }

    Sprite LoadSprite(string imgPath)
    {
        if (File.Exists(imgPath))
        {
            byte[] imgData = File.ReadAllBytes(imgPath);
            // The 1x1 size is only a placeholder, because LoadImage resizes the texture to the
            // decoded image.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB4444, false);
            texture.LoadImage(imgData);
            return Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        return null;
    }
}
