/*
 * Sets up the in-match player bar: with two or more players it picks the bar sprite for that count
 * and places one score widget per player at fixed slots. Game modes 0 and 2 use ScoreScript and
 * the rest use TomeScoreScript. activate fades the bar to 90% opaque white through iTween and then
 * attaches a UIFadeScript.
 */
using UnityEngine;

public class PlayerBarScript : MonoBehaviour 
{
	private const float SCORE_Y_POSITION = -23;
	private const float TOME_SCORE_Y_POSITION = -22.8f;
	
	private tk2dSprite sprite;
    /// <summary>
    /// Six slots per row, so numOfPlayers above six would index past the end.
    /// </summary>
    float[] TOME_SCORE_X_POSITIONS = {-33.9f, -21.31f, -8.64f, 3.88f, 16.50f, 29.415f};
    float[] SCORE_X_POSITIONS = {-28.68f, -16.04f, -3.40f, 9.17f, 21.87f, 34.60f};
	
	void Start ()
	{
	    sprite = GetComponent<tk2dSprite>();
		
		if (MatchSettings.numOfPlayers >= 2)
		{
			sprite.SetSprite("player bar" + MatchSettings.numOfPlayers);
    		
    		if (MatchSettings.gameMode == 0 || MatchSettings.gameMode == 2)
    		{
    		    for (int i = 0; i < MatchSettings.numOfPlayers; i++)
    		        ScoreScript.Create(i, new Vector2(SCORE_X_POSITIONS[i], SCORE_Y_POSITION));
    		}
    		else
    		{
                for (int i = 0; i < MatchSettings.numOfPlayers; i++)
                    TomeScoreScript.Create(i, new Vector2(TOME_SCORE_X_POSITIONS[i], TOME_SCORE_Y_POSITION));
            }
		
		}
		
	}

	void activate()
	{
		// iTween calls tweenColor by name each step and onActivationComplete by name at the end,
		// so renaming either breaks the tween.
		iTween.ValueTo(gameObject, iTween.Hash("from",sprite.color,"to",new Color(1,1,1,0.9f),"easetype",iTween.EaseType.easeInOutQuad,"time",0.5f,"onupdate","tweenColor","oncomplete","onActivationComplete"));
	}

	void tweenColor(Color c)
	{
		sprite.color = c;
	}

	void onActivationComplete()
	{
		gameObject.AddComponent("UIFadeScript");
	}

}
