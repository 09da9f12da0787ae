using UnityEngine;

public class HUDFPS : MonoBehaviour {
	
	public float updateInterval = 0.5f;
	
	private float accum; // FPS accumulated over the interval
	private int frames; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private tk2dTextMesh textMesh;
	
	void Start(){
        textMesh = GetComponent<tk2dTextMesh>();
		timeleft = updateInterval;
        // Kept across scene loads so one counter serves every scene.
        DontDestroyOnLoad(gameObject);
	}
	
	void Update(){
		timeleft -= Time.deltaTime;
		// Each frame adds its instantaneous rate scaled by timeScale, and the interval reports the
		// mean. At 60 fps and timeScale 1, each frame adds 60, so the average is 60. At timeScale
		// 0 it reads 0.
		accum += (Time.timeScale/Time.deltaTime);
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if(timeleft <= 0.0){
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
            textMesh.text = format;
			
			// Below 10 shows red, below 30 yellow, 30 and above green.
			if(fps < 10){
                textMesh.color = Color.red;
			} else if (fps < 30){
                textMesh.color = Color.yellow;
            } else {
                textMesh.color = Color.green;
            }
			timeleft = updateInterval;
			accum = 0.0F;
			frames = 0;
		}
	}
}
