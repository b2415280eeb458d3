/*
 * Handles an arrow after it is fired. It is destroyed once it is more than 150 units from the
 * Player-tagged object. On hitting a Beast it takes Damage off that beast's currHp and disappears
 * at once. On hitting anything other than the player it goes kinematic, so it stays stuck where it
 * landed, and is destroyed 15 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowDistance : MonoBehaviour {
	Transform playerPos;
	Rigidbody arrRb;
	float Distance;
	public float Damage;
	
	void Start () {
		arrRb = GetComponent<Rigidbody> ();
		playerPos = GameObject.FindGameObjectWithTag ("Player").GetComponent<Transform> ();
	}
	
	
	void Update () {
		Distance = Vector3.Distance(transform.position,playerPos.position);
		if(Distance > 150)
		{
			Destroy(gameObject);
		}
	}

	void OnCollisionEnter(Collision other){

		if (other.gameObject.CompareTag ("Beast")) {
			// Once currHp drops below 100, BeastController switches the beast into fleeing or
			// hunting.
			other.gameObject.GetComponent<BeastController> ().currHp -= Damage;
			print (other.gameObject.name);
			Destroy (gameObject);

		} else if (!other.gameObject.CompareTag ("Player")) {
			print (other.gameObject.name);
			arrRb.isKinematic = true;
			StartCoroutine (DestroyArr ());

		}
	}

	IEnumerator DestroyArr(){
		yield return new WaitForSeconds (15); 
		Destroy (gameObject);
	}
}
