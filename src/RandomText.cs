/*
 * Shows one randomly chosen entry from TextArray in a Text component each time the object is
 * enabled, falling back to the Text on the same object when none is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomText : MonoBehaviour
{
    public Text textRefference;
    public string[] TextArray;
    private void Awake()
    {
        HandleReferences();
    }

    private void OnEnable()
    {
        RandomiseText();
    }
    private void HandleReferences()
    {
        if (textRefference == null)
        {
            textRefference = GetComponent<Text>();
        }
    }
    [ContextMenu("Randomise Texts")]
    public void RandomiseText()
    {
        // The integer Range excludes its upper bound, so with three entries the index is 0, 1 or
        // 2.
        textRefference.text = TextArray[UnityEngine.Random.Range(0, TextArray.Length)];
    }
}
