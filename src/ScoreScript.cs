/*
 * Shows a HUD number for a player index or a team (-1 or -2). Create parents it by tag to a team
 * bar or the player bar, and Start writes the score once. In game mode 0 it shows kills. In mode 2
 * it shows lives left, pointLimit minus deaths, and swaps the text for a skull at zero. activate
 * tweens the text colour to white.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour {
    public static Object prefab = Resources.Load("prefabs/ui/Score");
    /// <summary>
    /// -1 and -2 select teamKills[0] and [1]; any other value indexes playerKills or playerDeaths.
    /// </summary>
    public int playerNum;
    private MainScript mainScript;
    private tk2dTextMesh textMesh;

    private void Start() {
        mainScript = Camera.main.GetComponent<MainScript>();
        textMesh = GetComponent<tk2dTextMesh>();
        
        updateScore();
    }

    private void updateScore() {
        if(MatchSettings.gameMode == 0) {
            if(playerNum == -1) {
                textMesh.text = mainScript.teamKills[0].ToString();
            } else if(playerNum == -2) {
                textMesh.text = mainScript.teamKills[1].ToString();
            } else {
                textMesh.text = mainScript.playerKills[playerNum].ToString();
            }
        } else if (MatchSettings.gameMode == 2) {
            // With pointLimit 3 and 1 death, this shows "2".
            int count = MatchSettings.pointLimit - mainScript.playerDeaths[playerNum];
            if (count > 0) {
                textMesh.text = count.ToString();
            } else if (count == 0 && textMesh != null) {
                SkullScript.Create(textMesh.transform.position.x, textMesh.transform.position.y + 0.25f);
                GameObject.Destroy(textMesh);
            }
        }
    }

    private void activate() {
        iTween.ValueTo(gameObject, iTween.Hash(
          "from", textMesh.color,
          "to", Color.white,
          "easetype", iTween.EaseType.easeInOutQuad,
          "time", 0.5f,
          "onupdate", "tweenColor"));
    }

    private void tweenColor(Color c) {
        textMesh.color = c;
    }

    public static void Create (int num, Vector2 position) {
        GameObject instance = Instantiate(prefab) as GameObject;
        instance.transform.position = position;
        ScoreScript scoreScript = instance.GetComponent<ScoreScript>();
        scoreScript.playerNum = num;

        // In team mode only -1 and -2 get a parent; any other number stays at the scene root.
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
