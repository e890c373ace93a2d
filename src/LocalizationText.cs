/*
 * Sets the sibling Text once, at Start, to the value of TextKey in the language then active.
 */
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

[RequireComponent(typeof(Text))]
public class LocalizationText : MonoBehaviour {

    public string TextKey; 
    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = LanguageManager.Instance.GetTextValue(TextKey);
    }
}
