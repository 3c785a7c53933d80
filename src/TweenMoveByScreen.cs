/*
 * A MonoBehaviour whose Start and Update run no code.
 */
using UnityEngine;

public class TweenMoveByScreen : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
