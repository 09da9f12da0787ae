/*
 * Drifts the background forever between random points inside a fixed rectangle. Awake places it at
 * one random point, and moveToNextDestination tweens at constant speed to another, naming itself
 * as the oncomplete callback so every arrival starts the next leg.
 */
using UnityEngine;
using InControl;
public class MainMenuBackgroundScript : MonoBehaviour {

    private Vector2 TOP_LEFT_BOUND = new Vector2(100, -30);
    private Vector2 BOTTOM_RIGHT_BOUND = new Vector2(-100, 60);

    // Use this for initialization
    void Awake() {
        transform.position = getRandomPositionWithinBounds();
        moveToNextDestination();
    }

    private void moveToNextDestination() {
        iTween.MoveTo(
            gameObject,
            iTween.Hash(
                "position",
                getRandomPositionWithinBounds(),
                "oncomplete",
                "moveToNextDestination",
                "oncompletetarget",
                gameObject,
                "easetype",
                iTween.EaseType.linear,
                "speed",
                0.25f
            )
        );
    }

    /// <summary>
    /// Float Random.Range(min, max) receives -100..100 for x and -30..60 for y; z is 0.
    /// </summary>
    private Vector3 getRandomPositionWithinBounds() {
        return new Vector3(
                Random.Range(
                    BOTTOM_RIGHT_BOUND.x,
                    TOP_LEFT_BOUND.x
                ),
                Random.Range(
                    TOP_LEFT_BOUND.y,
                    BOTTOM_RIGHT_BOUND.y
                ));
    }
}
