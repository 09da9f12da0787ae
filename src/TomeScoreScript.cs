/*
 * Draws a clipped bar showing tome progress for a team (-1 or -2) or a player. Each frame it reads
 * the score from MainScript and maps it linearly to a clip fraction, horizontal for teams and
 * vertical for players. It copies the parent sprite's colour and switches to the " g" sprite while
 * the bar's owner holds possession. Create parents it by tag, like ScoreScript.
 */
using UnityEngine;

public class TomeScoreScript : MonoBehaviour {
    /// <summary>
    /// The horizontal bounds clip x for team bars; the vertical bounds clip y for player bars.
    /// </summary>
    private const float HORIZONTAL_X_MIN = 0.05f;
    private const float HORIZONTAL_X_MAX = 0.93f;
    private const float VERTICAL_X_MIN = 0.22f;
    private const float VERTICAL_X_MAX = 0.82f;
    public static Object prefab = Resources.Load("prefabs/ui/Tome Score");
    public int playerNum;
    /// <summary>
    /// Scales a score into a clip fraction: 0.88 for teams, 0.6 for players, set in Start.
    /// </summary>
    private float DIFFERENCE;
    private MainScript mainScript;
    private tk2dClippedSprite sprite;
    private tk2dSprite parentSprite;
    private string spriteName;

    private void Start() {
        mainScript = Camera.main.GetComponent<MainScript>();
        sprite = GetComponent<tk2dClippedSprite>();
        parentSprite = GetComponentInParent<tk2dSprite>();

        if (MatchSettings.isTeams) {
            DIFFERENCE = 0.88f;
            sprite.scale = new Vector2(1.2f, 1.2f);
        } else {
            DIFFERENCE = 0.6f;
            sprite.scale = new Vector2(1.6f, 1.6f);
        }

        // Player 5 gets its own sprite.
        if(playerNum == 5) {
            spriteName = "tbar special";
        } else if (playerNum >= 0) {
            spriteName = "tbar vertical";
        } else {
            spriteName = "tbar horizontal";
            if(playerNum == -2) {
                // The second team's bar is mirrored.
                sprite.FlipX = true;
            }
        }

        sprite.SetSprite(spriteName);
    }

    private void Update() {
        sprite.color = parentSprite.color;

        Vector2 clipTopRight = new Vector2(0, 0);

        float value;
        if (MatchSettings.isTeams) {
            if(playerNum == -1) {
                value = mainScript.teamTomeScores[0];
            } else {
                value = mainScript.teamTomeScores[1];
            }

            // A score of 0.5 gives 0.5 × 0.88 + 0.05 = 0.49, and a score of 1 gives exactly 0.93,
            // the maximum. The clamp holds any value outside this range at the bounds.
            value = (value * DIFFERENCE + HORIZONTAL_X_MIN);
            clipTopRight.x = Mathf.Clamp(value, HORIZONTAL_X_MIN, HORIZONTAL_X_MAX);
            clipTopRight.y = 1.0f;

            if(mainScript.isPossessed) {
                // playerWithPossession is 1-based here; teams[n - 1] gives team 0 or 1, which must
                // match bar -1 or -2.
                if((MatchSettings.teams[mainScript.playerWithPossession - 1] == 0 && playerNum == -1)
                || (MatchSettings.teams[mainScript.playerWithPossession - 1] == 1 && playerNum == -2)) {
                    sprite.SetSprite(spriteName + " g");
                } else {
                    sprite.SetSprite(spriteName);
                }
            } else {
                sprite.SetSprite(spriteName);
            }
        } else {
            // A score of 1 gives 0.6 + 0.22 = 0.82, exactly VERTICAL_X_MAX.
            value = (mainScript.playerTomeScores[playerNum] * DIFFERENCE + VERTICAL_X_MIN);
            clipTopRight.x = 1.0f;
            clipTopRight.y = Mathf.Clamp(value, VERTICAL_X_MIN, VERTICAL_X_MAX);

            // playerNum is 0-based, so it is compared as playerNum + 1.
            if(mainScript.isPossessed && mainScript.playerWithPossession == playerNum + 1) {
                sprite.SetSprite(spriteName + " g");
            } else {
                sprite.SetSprite(spriteName);
            }
        }

        sprite.clipTopRight = clipTopRight;
    }

    public static void Create(int num, Vector2 position) {
        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.position = position;
        TomeScoreScript scoreScript = instance.GetComponent<TomeScoreScript>();
        scoreScript.playerNum = num;

        if(MatchSettings.isTeams) {
            if(num == -1) {
                instance.transform.parent = GameObject.FindGameObjectWithTag("Mages Bar").transform;
            } else if(num == -2) {
                instance.transform.parent = GameObject.FindGameObjectWithTag("Rogues Bar").transform;
            }
        } else {
            instance.transform.parent = GameObject.FindGameObjectWithTag("Player Bar").transform;
        }
    }
}
