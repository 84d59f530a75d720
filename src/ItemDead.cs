/*
 * MonoBehaviour whose Start and Update callbacks have empty bodies.
 */
using UnityEngine;

public class ItemDead : MonoBehaviour {

	void Start () {
        
	}
	
	void Update () {
	
	}
}
