using UnityEngine;

public class CanvasAdjust3 : MonoBehaviour {

	private Canvas m_camvas;
	void Start () {
		m_camvas = GetComponent<Canvas>();
		// World space places the canvas in the scene, and the camera is still set as its event
		// camera.
		m_camvas.renderMode = RenderMode.WorldSpace ;
		m_camvas.worldCamera = Camera.main.GetComponent<Camera> ();

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
