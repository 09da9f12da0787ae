/*
 * Shows a controls overlay that slides into place while a black dim sprite fades in, then waits
 * for a back or menu press to slide it out, fade the dim away and destroy the object. Create
 * instantiates the prefab, and Start launches both tweens with time scale ignored, so they animate
 * even while Time.timeScale is 0. The fade tween calls tweenDim on every step and onActivated at
 * the end, so input is ignored until the fade-in has finished. StaticStorage.isControlsMenu is set
 * in Start and cleared only in onDeactivated, just before the object is destroyed.
 */
using UnityEngine;
using InControl;

public class ControlsMenuScript : MonoBehaviour {

    /// <summary>
    /// Loaded by the static initializer and shared by every Create call.
    /// </summary>
    public static Object prefab = Resources.Load("prefabs/menu/Controls Menu");
    private const float OPACITY_VALUE = 0.75f;
    private const float TRAVEL_TIME = 0.2f;

    private tk2dSprite dim;
    private Transform dimTransform;
    private SoundManager sm;
    /// <summary>
    /// False until the fade-in completes, and cleared again as soon as closing starts, so a second
    /// press during the exit tween cannot start another pair of tweens.
    /// </summary>
    private bool activated;

    void Start() {
        StaticStorage.isControlsMenu = true;

        sm = SoundManager.GetSingleton();

        dimTransform = transform.GetChild(0);
        dim = dimTransform.GetComponent<tk2dSprite>();
        iTween.MoveTo(
            gameObject,
            iTween.Hash(
                "y",
                0,
                "time",
                TRAVEL_TIME,
                "easetype",
                iTween.EaseType.easeInOutQuad,
                "ignoretimescale",
                true
            )
        );
        iTween.ValueTo(
            gameObject,
            iTween.Hash(
                "from",
                0f,
                "to",
                OPACITY_VALUE,
                "time",
                TRAVEL_TIME,
                "easetype",
                iTween.EaseType.easeInOutQuad,
                "onupdate",
                "tweenDim",
                "onupdatetarget",
                gameObject,
                "oncomplete",
                "onActivated",
                "oncompletetarget",
                gameObject,
                "ignoretimescale",
                true
            )
        );
        // Pins the dim child to the world origin while its parent moves; LateUpdate repeats this
        // after each frame's tween step.
        dimTransform.position = new Vector2(0, 0);
    }


    void Update() {
        if (activated) {

            if (InputManager.ActiveDevice.Action2.WasPressed || InputManager.ActiveDevice.MenuWasPressed) {

                // TRAVEL_TIME is used as the volume factor here, so the clip plays at 0.2 times
                // SFX_VOLUME.
                sm.PlayClip(
                    SoundLibrary.i.back,
                    false,
                    TRAVEL_TIME * MatchSettings.SFX_VOLUME
                );
                
                activated = false;
                iTween.MoveTo(
                    gameObject,
                    iTween.Hash(
                        "y",
                        55f,
                        "time",
                        TRAVEL_TIME,
                        "easetype",
                        iTween.EaseType.easeInOutQuad,
                        "ignoretimescale",
                        true
                    )
                );
                // Reverses the fade from 0.75 to 0; its oncomplete calls onDeactivated, which
                // destroys the menu.
                iTween.ValueTo(
                    gameObject,
                    iTween.Hash(
                        "from",
                        OPACITY_VALUE,
                        "to",
                        0f,
                        "time",
                        TRAVEL_TIME,
                        "easetype",
                        iTween.EaseType.easeInOutQuad,
                        "onupdate",
                        "tweenDim",
                        "onupdatetarget",
                        gameObject,
                        "oncomplete",
                        "onDeactivated",
                        "oncompletetarget",
                        gameObject,
                        "ignoretimescale",
                        true
                    )
                );
            }

        }
    }

    void LateUpdate() {
        dimTransform.position = new Vector2(0, 0);
    }

    private void tweenDim(float value) {
        // The tweened value becomes only the alpha; the dim colour stays black.
        dim.color = new Color(0, 0, 0, value);
    }

    private void onActivated() {
        activated = true;
    }

    private void onDeactivated() {
        StaticStorage.isControlsMenu = false;
        Destroy(gameObject);
    }

    public static void Create() {
        Instantiate(prefab);
    }
}
