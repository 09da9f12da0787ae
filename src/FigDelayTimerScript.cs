using UnityEngine;

/// <summary>
/// Brings the fig back at a random tome spawn point a few seconds after its holder died.
/// </summary>
public class FigDelayTimerScript : MonoBehaviour {
    private const int FIG_DELAY = 3;

    private void OnTimerComplete() {
        SoundManager.GetSingleton().PlayClip(SoundLibrary.i.spawnFig[Random.Range(0, SoundLibrary.i.spawnFig.Length)], false, 1f * MatchSettings.SFX_VOLUME);
        TomeScript.Create();
        Destroy(this.gameObject);
    }

    public static void Create() {
        GameObject instance = new GameObject("Fig Delay Timer");
        instance.AddComponent<FigDelayTimerScript>();
        ORTimer timer = ORTimer.Execute(instance);
        timer.count = FIG_DELAY;
        timer.StartTimer();
    }
}
