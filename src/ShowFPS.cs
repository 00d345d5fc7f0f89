using UnityEngine;

/// <summary>
/// Frame-rate meter on unscaled time, so slow motion and pauses do not skew it. f_Fps is refreshed
/// every updateInterval seconds and starts at 60, so a reading before the first interval is not
/// taken for a slow device.
/// </summary>
public class ShowFPS : MonoBehaviour {

	public float updateInterval = 0.5f;
	public float f_Fps = 60;

	int frames;
	float intervalStart;

	void Start () {
		intervalStart = Time.realtimeSinceStartup;
		frames = 0;
	}

	void Update () {
		frames++;
		float now = Time.realtimeSinceStartup;
		// Example: 24 frames over 0.5 s gives 48 fps.
		if (now - intervalStart >= updateInterval) {
			f_Fps = frames / (now - intervalStart);
			frames = 0;
			intervalStart = now;
		}
	}
}
