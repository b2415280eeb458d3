/*
 * Destroys its own GameObject one second after Start, using a coroutine that waits first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Destroy : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine (Destr ());
	}

	IEnumerator Destr(){
		yield return new WaitForSeconds (1);
		Destroy (gameObject);
	}
}
