/*
 * Answer button for CarQuiz. CarQuiz fills btnId and otevetText in its Awake, before this Start
 * shows the text. KnopkaHuy prints one of two messages depending on whether btnId equals
 * quiz.idTrue.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnScript : MonoBehaviour {

	public int btnId;

	CarQuiz quiz;
	Text otvet;
	public string otevetText;

	void Start () {
		otvet = GetComponentInChildren<Text>();
		quiz = GetComponentInParent<CarQuiz>();
		otvet.text = string.Empty+otevetText;
	}

	public void KnopkaHuy(){
		if (quiz.idTrue == btnId) {
			print ("TiVigralHuy");
		} else {
			print ("TiProigralHuy");
		}
	}
}
