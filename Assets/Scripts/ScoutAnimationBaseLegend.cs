/*
 * Spells out the legend rarity title as a centered row of letter sprites, drops each letter in
 * from above with a staggered move and shrink, then slides them all off to the left. It returns
 * the time the caller should wait, and the sprite set and spacing depend on the current language.
 */
using UnityEngine;

[System.Serializable]
public class ScoutAnimationBaseLegend : ScoutAnimationBase
{
	public ScoutAnimationBaseLegend()
	{

	}


	public override float CreateRarityAnimation(int num)
	{
		float totalTime = 0;
		float space = -30f;

		string[] rarityName = null;
		if(Language.CurrentLanguage() == LanguageCode.kr)
		{
			rarityName = new string[]{ "scout_gram_legend_le", "scout_gram_legend_ji", "scout_gram_legend_xe", "scout_gram_legend_n", "scout_gram_legend_do",
							"scout_gram_legend_le", "scout_gram_legend_a", "scout_gram_legend_exclamation"};
			space = -35f;
		}
		else if(Language.CurrentLanguage() == LanguageCode.th)
		{
			rarityName = new string[]{ "scout_gram_legend_1", "scout_gram_legend_2", "scout_gram_legend_3",
								"scout_gram_legend_4", "scout_gram_legend_5", "scout_gram_legend_6"};
		}
		else
		{
			rarityName = new string[]{ "scout_gram_legend_l", "scout_gram_legend_e", "scout_gram_legend_g",
								"scout_gram_legend_e", "scout_gram_legend_n", "scout_gram_legend_d", "scout_gram_legend_exclamation"};
			space = -50f;
		}

		// Needs _rarityPartList to hold at least as many parts as the chosen array; any extra
		// parts are left untouched.
		for(int i=0; i<rarityName.Length; i++)
		{
			_rarityPartList[i].GetComponent<UISprite>().spriteName =  rarityName[i];
			_rarityPartList[i].transform.localScale = new Vector3(300f,300f,1f);

			// Distance between letter centers, e.g. 150 - 50 = 100 for the default set.
			float getX = 150f + space;
			float totalX = 0;

			// Even counts straddle zero with half-pitch offsets: six letters at pitch 120 land
			// from -300 to 300.
			if(rarityName.Length%2 == 0)
			{
				if(i<rarityName.Length/2)
					totalX = -(rarityName.Length/2 - i)*getX + getX/2;
				else
					totalX = (i-rarityName.Length/2)*getX + getX/2;
			}
			else
			{
				// Odd counts keep the middle letter at 0: seven letters at pitch 100 span -300 to
				// 300.
				if(i<rarityName.Length/2)
					totalX = -(rarityName.Length/2 - i)*getX;
				else if(i == rarityName.Length/2)
					totalX = 0;
				else
					totalX = (i-rarityName.Length/2)*getX;
			}

			_rarityPartList[i].transform.localPosition = new Vector3(totalX + 15f, 800f, -200f);
			iTween.MoveTo(_rarityPartList[i], iTween.Hash("position", new Vector3(totalX+15f, 200f, -200f), "time", 0.4f, "islocal", true, "delay", i*0.05f, "easetype", iTween.EaseType.easeOutQuad));
			iTween.ScaleTo(_rarityPartList[i], iTween.Hash("scale", new Vector3(160f,160f,1f), "time", 0.4f, "islocal", true, "delay", i*0.05f, "easetype", iTween.EaseType.easeInQuint));
			// Starts at 1.2 seconds, after every drop has ended (eight letters finish by 0.35 +
			// 0.4 = 0.75).
			iTween.MoveTo(_rarityPartList[i], iTween.Hash("position", new Vector3(-1200f, 200f, -200f), "time", 0.6f, "islocal", true, "delay", 1.2f));
		}

		// Covers the time until the exit slide begins, not the 0.6-second slide itself.
		totalTime = 1.2f;		

		SoundManager.GetInstance().PlaySE(SoundConstants.MENU_SE_SCOUT_RARITY_RARE);
		return totalTime;
	}
}
