/*
 * Copies the Player-tagged object's rotation onto this object every frame, so both always face the
 * same way.
 */
using UnityEngine;

public class ObjectRotation : MonoBehaviour {

	Transform playerTrans;

	void Start () {
		playerTrans = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ();
	}
	
	void Update () {
		transform.rotation = playerTrans.rotation;
	}
}
