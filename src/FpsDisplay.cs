/*
 * Shows the frame rate, measured over windows of at least half a second of real time, with one
 * decimal.
 */
using UnityEngine;

public class FpsDisplay : MonoBehaviour
{
    int frameCount;
    float prevTime;
    float fps;

    void Start()
    {
        frameCount = 0;
        prevTime = 0.0f;
    }

    void Awake()
    {
        Application.targetFrameRate = -1;
    }
	void Update()
	{
		++frameCount;
		float time = Time.realtimeSinceStartup - prevTime;
		if (time >= 0.5f)
		{
			// 30 frames in 0.5 s gives 60.0.
			fps = frameCount / time;
			frameCount = 0;
			prevTime = Time.realtimeSinceStartup;
		}
	}

	void OnGUI()
	{
		GUILayout.Label(fps.ToString("F1"));
	}
}
