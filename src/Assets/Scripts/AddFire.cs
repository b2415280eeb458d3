using UnityEngine;

/// <summary>
/// Lights the fire child once, on the first frame the collider is enabled.
/// </summary>
public class AddFire : MonoBehaviour {
	BoxCollider boxCollider;
	bool fireLit = false;

	// Use this for initialization
	void Start () {
		boxCollider = GetComponent<BoxCollider> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!fireLit && boxCollider.enabled) {
			transform.GetChild (0).gameObject.SetActive (true);
			fireLit = true;
		}
	}
}
