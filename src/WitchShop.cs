/*
 * Rebuilds each shop button's display object at start. The placeholder's name selects an object
 * from Lib.OBJ. A fresh instance of it takes the placeholder's local position under the button,
 * scaled by 1.5 and put on layer 5. The button's "Text" child then shows the ItemUse craft price.
 */
using UnityEngine;
using TMPro;

public class WitchShop : MonoBehaviour
{
public Button[] butts;

	// Use this for initialization
	void Start ()
	{
        for (int b=0; b<butts.Length; b++)
        {
            // The name and position are read before Destroy, because the placeholder is replaced
            // afterwards.
            string name = butts[b].AlterContent.name;

            Vector3 vecPos = butts[b].AlterContent.transform.localPosition;
            Destroy(butts[b].AlterContent);

            GameObject objInst = Lib.OBJ(name);

            // Important Create New Object From a Blank
            butts[b].AlterContent = Instantiate(objInst);
            butts[b].AlterContent.name = objInst.name;

            butts[b].AlterContent.transform.parent = butts[b].transform;
            butts[b].AlterContent.transform.localPosition = vecPos;
            butts[b].AlterContent.transform.localScale *= 1.5f;
            // Layer 5 is Unity's built-in UI layer.
            butts[b].AlterContent.layer = 5;

            ItemUse sc = butts[b].AlterContent.GetComponent<ItemUse>();
            if (sc)
            {
                TMP_Text txt = butts[b].transform.Find("Text").GetComponent<TMP_Text>();
                // A price of 50 shows "50", then a line break, then the translated word for Gold.
                txt.text = sc.CraftPrice + "\n" + Lang.T("Gold");
            }
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
