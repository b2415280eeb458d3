using UnityEngine;

public class AddFire : MonoBehaviour {
	BoxCollider llider;
	bool kek = false;

	// Use this for initialization
	void Start () {
		llider = GetComponent<BoxCollider> ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!kek && llider.enabled) {
			transform.gameObject.transform.GetChild (0).gameObject.SetActive (true);
			kek = true;
		}
	}
}
