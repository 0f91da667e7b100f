/*
 * Fills a Text once at start with TextManager's string for textID, turning literal \n sequences
 * into line breaks.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UITextBinder : MonoBehaviour {
    public Text text;
    public string textID;

    void Start() {
        if(text == null) {
            text = GetComponent<Text>();
        }

        text.text = TextManager.GetText(textID);
        text.text = text.text.Replace("\\n", "\n");
    }
}
