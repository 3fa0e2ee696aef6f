/*
 * Rescales the orthographic camera each frame so its size follows the screen's height-to-width
 * ratio.
 */
using UnityEngine;

public class ScreenCamera : MonoBehaviour
{

	float ratio = 0.6666667f;
	float originalCameraSize = 1;

	void Start ()
	{
		originalCameraSize = camera.orthographicSize;
	}

	void Update ()
	{
		// A 3:2 portrait screen gives 0.6667 × 1.5 = 1, the original size; 1920×1080 gives about
		// 1.185 times it.
		camera.orthographicSize = originalCameraSize * ( ratio * ((float)Screen.height / (float)Screen.width));

	}
}
