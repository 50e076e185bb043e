/*
 * Shows a TMP text translated through Lang.T, with every '/' turned into a line break. The source
 * is MyText when set, otherwise the component's own text. With ToUpdate, Update reruns this
 * whenever text differs from the last processed value.
 */
using UnityEngine;
using TMPro;

public class EasyLang : MonoBehaviour {

    [HideInInspector]
    public TMP_Text textObj; 
    [HideInInspector]
    public string text = string.Empty;
    string oldText;
    public string MyText = string.Empty;
    public bool ToUpdate;

    void Start() {
        textObj = GetComponent<TMP_Text>();
        if (MyText != string.Empty && MyText != null) {
            text = MyText;
        } else {
            text = textObj.text;
        }

        TextWork();

    }

    void TextWork() {
        
        text = Lang.T(text);
        // For example "Start/Game" is shown as two lines.
        text = text.Replace('/', '\n');
        textObj.text = text;
    }

    public void RenameText(string txt) {
        text = txt;
        TextWork();
    }
	void Update(){
        if (!ToUpdate) return;
       
        if(oldText != text){
            print("text: "+text+"*");
            TextWork();
            oldText = text;
        }
    }
}
