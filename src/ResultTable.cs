/*
 * Builds the end-of-match result panel in Awake from static match and hero state: it plays a win
 * or lose sound, tints the background by result mode and fills the text fields. It then saves the
 * stars for the quest and lights the star sprites.
 */
using UnityEngine;
using TMPro;

public class ResultTable : MonoBehaviour
{
	public TMP_Text titleText, expTextMesh, totalExpTextMesh, timeTextMesh, noBonusText, starsTextMesh;

	public SpriteRenderer Star1, Star2, Star3, BackForColoring;
	public AudioClip WinClip, LoseClip;

	private void Awake()
	{
		AudioSource audioSource = GetComponent<AudioSource>();
		// Any mode other than "win" plays the lose clip, including "energy" and "dead".
		if(Match3.ResultMode == "win")
			audioSource.clip = WinClip;
		else 
			audioSource.clip = LoseClip;
		audioSource.volume = 0.5f;
		audioSource.Play();

		titleText.text = Match3.ResultText;

		if (Match3.ResultMode == "energy")
		{
			BackForColoring.color = new Color(0.2f, 0.3f, 0.4f);
		}
		if(HeroFX.GetItems.Count <= 0)
		{
			noBonusText.text = Lang.T("No Items!");
		}
		if(Match3.ResultMode == "dead")
		{
			BackForColoring.color = new Color(1, 0.1f, 0.1f);
		}
			
		string plus = string.Empty;

		// The rank-up note appears once EXP reaches the value that GetNext returns.
		if(HeroFX.EXP >= HeroFX.it.GetNext())
		{				
			plus = " (" + Lang.T("Rank Up!") + ")";
		}
	
			
		expTextMesh.text = Lang.T("EXP") + ": " + HeroFX.GetEXP +" " + plus;

		timeTextMesh.text = Lang.T("Gold") + ": " + HeroFX.GetGold;	
		HeroFX.it.SetStars(Match3.QUESTNUM, HeroFX.it.CompleteStars);

		starsTextMesh.text = Lang.T("Stars");

		// Each CompleteStars axis above zero turns its star sprite opaque white.
		if(HeroFX.it.CompleteStars.x > 0)
			Star1.color = new Color(1, 1, 1, 1);
		if(HeroFX.it.CompleteStars.y > 0)
			Star2.color = new Color(1, 1, 1, 1);
		if (HeroFX.it.CompleteStars.z > 0)
			Star3.color = new Color(1, 1, 1, 1);
	}
	private void OnDestroy()
	{
		Game.toLastLevelIcon = true;
	}

}
