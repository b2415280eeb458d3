using UnityEngine;

/// <summary>
/// Mirrors the open flag into the Animator's "Open" bool every frame.
/// </summary>
public class Door : MonoBehaviour {

	Animator anim;
	public bool open;
	
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
		
	}
	
	// Update is called once per frame
	void Update () {
		if(open == true) {
			anim.SetBool("Open", true);
		}
		else {
			anim.SetBool("Open", false);
		}
		
	}
}
