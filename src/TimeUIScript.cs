/*
 * Displays the match clock. Start shows matchLength as m:ss; each OnTimerTick message then shows
 * the time left on the object tagged "Main Timer". The text alpha follows the sprite alpha every
 * frame. activate tweens the sprite to white and then enables the UIFadeScript.
 */
using UnityEngine;

public class TimeUIScript : MonoBehaviour {
    private tk2dTextMesh textMesh;
    private tk2dSprite sprite;
    private ORTimer timer;
    public UIFadeScript uiFadeScript;

    private void Start() {
        textMesh = GetComponentInChildren<tk2dTextMesh>();
        sprite = GetComponent<tk2dSprite>();

        setClock(MatchSettings.matchLength);
    }

    private void Update() {
        if(sprite.color.a != textMesh.color.a) {
            textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, sprite.color.a);
        }
    }

    private void setClock(int currentCount) {
        // 125 seconds gives 2 minutes and 5 seconds, shown as "2:05" once the seconds are padded
        // to two digits.
        int minutes = currentCount / 60;
        int seconds = currentCount % 60;

        string time = minutes + ":";

        if(seconds < 10) {
            time += "0";
        }

        time += seconds;

        textMesh.text = time;
    }

    private void OnTimerTick() {
        // The timer is looked up on the first tick and reused after that.
        if(timer == null) {
            timer = GameObject.FindGameObjectWithTag("Main Timer").GetComponent<ORTimer>();
        }

        setClock((int)(MatchSettings.matchLength - timer.currentCount));
    }

    private void OnTimerComplete() {
    }

    private void activate() {
        iTween.ValueTo(gameObject, iTween.Hash(
          "from", sprite.color,
          "to", Color.white,
          "easetype", iTween.EaseType.easeInOutQuad,
          "time", 0.5f,
          "onupdate", "tweenColor",
          "oncomplete", "onActivationComplete"));
    }

    private void tweenColor(Color c) {
        sprite.color = c;
    }

    private void onActivationComplete() {
        uiFadeScript.enabled = true;
    }
}
