using UnityEngine;

public class CanvasAdjust3 : MonoBehaviour {

	private Canvas m_canvas;
	void Start () {
		m_canvas = GetComponent<Canvas>();
		// World space places the canvas in the scene, and the camera is still set as its event
		// camera.
		m_canvas.renderMode = RenderMode.WorldSpace ;
		m_canvas.worldCamera = Camera.main;

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
