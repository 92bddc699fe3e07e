using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class FPSCounter : MonoBehaviour
{
	public Text FPSText;

	// The higher the value, the slower the FPS will change
	public float frequency = 0.25f;

	public int FramesPerSec { get; protected set; }

	void Start()
	{
		StartCoroutine(FPS());
	}

	private IEnumerator FPS()
	{
		// Infinite loop executed every 'Frequency' seconds
		for (;;)
		{
			//Update previous values
			int _lastFrameCount = Time.frameCount;
			float _lastTime = Time.realtimeSinceStartup;
			// The wait follows timeScale, so at timeScale 0 the readout stops updating.
			yield return new WaitForSeconds(frequency);

			// Real time is measured, so 15 frames over 0.25 s reads 60 whatever the timeScale.
			float _timeSpan = Time.realtimeSinceStartup - _lastTime;
			int _frameCount = Time.frameCount - _lastFrameCount;

			//Display it
			FramesPerSec = Mathf.RoundToInt(_frameCount / _timeSpan);
			FPSText.text = FramesPerSec.ToString();
		}
	}
}
