/*
 * Sets the orthographic size of the Camera on the same object.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public void TestResizeCamera(float size)
	{
		GetComponent<Camera> ().orthographicSize = size;
	}
}
