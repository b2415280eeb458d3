/*
 * Loads quiz answers from an XML asset and shows a random car image. It then spreads the answers
 * over the BtnScript buttons in shuffled order. Awake reads every Question element; if there are
 * several, the last one's CorrectAnswer and Answer1…AnswerN values remain, where N is
 * otveti.Length. ShowQuestion gives each button an answer index as btnId, and BtnScript compares
 * that btnId with idTrue.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.IO;

public class CarQuiz : MonoBehaviour {

	public TextAsset QuestXml;
	public BtnScript[] btns;
	public int mashinka;
	public Image mainIma;
	public string[] otveti;
	public int idTrue;

	public Button[] knopki;

	private XmlTextReader reader;
	private int randomBtnId;
	private bool[] answerTaken;
	private int randomAnswer;

	void Awake () {
		if (QuestXml != null) {
			reader = new XmlTextReader (new StringReader (QuestXml.text));
			// Disables resolving external resources referenced by the XML text.
			reader.XmlResolver = null;
			while (reader.Read()) {
				if (reader.NodeType == XmlNodeType.Element && reader.Name == "Question") {
					idTrue = int.Parse (reader.GetAttribute ("CorrectAnswer"));
					for (int i = 0; i < otveti.Length; i++) {
						otveti [i] = reader.GetAttribute ("Answer" + (i + 1));
					}
				}
			}
		}
		ShowQuestion ();
	}

	void ShowQuestion(){
		answerTaken = new bool[btns.Length];

		// Integer Range(0,101) yields 0–100, loading a Resources sprite such as car_42.
		mashinka = Random.Range (0,101);
		mainIma.sprite = Resources.Load<Sprite>("car_" + mashinka);
		Debug.LogWarning (idTrue.ToString ());

		for (int i = 0; i < btns.Length; i++) {
			// Each call marks one more index as taken, so buttons get distinct answers;
			// answerTaken is rebuilt on every ShowQuestion.
			TakeRandomAnswer ();

			btns [i].btnId = randomAnswer;
			btns [i].otevetText = otveti [randomAnswer];
		}
	}

	/// <summary>
	/// Redraws from 0–3 until it hits an index not yet taken, then stores it in randomAnswer for
	/// the caller.
	/// </summary>
	void TakeRandomAnswer(){
		bool found = false;
		int answer = 0;

		while (!found) {
			answer = Random.Range(0,4);
			if (!answerTaken [answer]) {
				found = true;
				answerTaken [answer] = true;
			}
		}
		randomAnswer = answer;
	}

	void Update () {
		
	}
}
