/*
 * Makes a HUD element half transparent while something stays in its trigger. Each OnTriggerStay2D
 * sets the 50% white colour and a 0.1 s hold. Update counts the hold down and resets the colour to
 * white once it runs out, so the element recovers about 0.1 s after the overlap ends. It acts on
 * the text mesh if one exists, otherwise on the sprite.
 */
using UnityEngine;

public class UIFadeScript : MonoBehaviour {
    private const float ALPHA_VALUE = 0.5f;
    private const float STAY_TIME = 0.1f;
    private tk2dSprite sprite;
    private tk2dTextMesh textMesh;
    private bool isText = true;
    private float stayTimer;
    private Color fadedColor = new Color(1f, 1f, 1f, ALPHA_VALUE);

    private void Start() {
        textMesh = GetComponent<tk2dTextMesh>();
        if(textMesh == null) {
            isText = false;
        }
        sprite = GetComponent<tk2dSprite>();
    }

    private void Update() {
        if(stayTimer > 0) {
            stayTimer -= Time.deltaTime;
        } else {
            // Once the hold has run out, white is written again every frame.
            if(isText) {
                textMesh.color = Color.white;
            } else {
                sprite.color = Color.white;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D other) {
        if(isText) {
            if(textMesh != null) {
                textMesh.color = fadedColor;
                stayTimer = STAY_TIME;
            }
        } else {
            if(sprite != null) {
                sprite.color = fadedColor;
                stayTimer = STAY_TIME;
            }
        }
    }
}
