using UnityEngine;

public class Match3HUDStars : MonoBehaviour {

    public SpriteRenderer Star1;
    public SpriteRenderer Star2;
    public SpriteRenderer Star3;

    bool _star1;
    bool _star2;
    bool _star3;
  
	
	// Update is called once per frame
	void Update () {
        // Each star lights once; the flags stop repeated colour writes.
        if (Match3.it.Star1.isComplete==1 && !_star1) {
            Star1.color = new Color(1f, 1f, 1f, 1f);
            _star1 = true;
        }
        if (Match3.it.Star2.isComplete == 1 && !_star2) {
            Star2.color = new Color(1f, 1f, 1f, 1f);
            _star2 = true;
        }
        if (Match3.it.Star3.isComplete == 1 && !_star3) {
            Star3.color = new Color(1f, 1f, 1f, 1f);
            _star3 = true;
        }
	}
}
