using UnityEngine;
using UnityEngine.UI;

public class BtnScript : MonoBehaviour {

	public int btnId;

	HuyTiilinet mainScrt;
	Text otvet;
	public string otevetText;

	void Start () {
		otvet = GetComponentInChildren<Text>();
		mainScrt = GetComponentInParent<HuyTiilinet>();
		otvet.text = string.Empty+otevetText;
	}

	public void KnopkaHuy(){
		if (mainScrt.idTrue == btnId) {
			print ("TiVigralHuy");
		} else {
			print ("TiProigralHuy");
		}
	}
}
