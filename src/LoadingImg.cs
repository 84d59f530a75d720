/*
 * Spins this object about z at -270 degrees per second of game time.
 */
using UnityEngine;

public class LoadingImg : MonoBehaviour {

	void Update () {
		transform.localRotation = Quaternion.Euler(0,0,-270 * Time.time);
	}
}
