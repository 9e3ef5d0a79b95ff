/*
 * Fills a TextMesh or, failing that, a UI Text on the same object with the current language's
 * string for _locKey, and does so each time the object is enabled. A missing key shows "#err", and
 * an object with neither component is left untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizationItem : MonoBehaviour {
    [SerializeField]
    private int             _locKey;
        
    private void OnEnable() {
        var textMesh    = GetComponent<TextMesh>();

        // TextMesh wins when both components exist, because the method returns after filling it.
        if (textMesh != null) {
            if (Localizator.LocalizationDictionary[Settings.CurrentLanguage].ContainsKey(_locKey)) {
                textMesh.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][_locKey];
            }
            else {
                textMesh.text = "#err";
            }
            return;
        }
        var textField   = GetComponent<Text>();
        if (textField != null) {
            if (Localizator.LocalizationDictionary[Settings.CurrentLanguage].ContainsKey(_locKey)) {
                textField.text = Localizator.LocalizationDictionary[Settings.CurrentLanguage][_locKey];
            }
            else {
                textField.text = "#err";
            }
            return;
        }
    }
}
