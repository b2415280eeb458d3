using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using System.IO;

public class HuyTiilinet : MonoBehaviour {

	public TextAsset QuestXml;
	public BtnScript[] btns;
	public int mashinka;
	public Image mainIma;
	public string[] otveti;
	public int idTrue;

	public Button[] knopki;

	private XmlTextReader reader;
	private int randomBtnId;
	private bool[] coinsPos;
	private int Rand;

	void Awake () {
		if (QuestXml != null) {
			reader = new XmlTextReader (new StringReader (QuestXml.text));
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
		Kakaha ();
	}

	void Kakaha(){
		coinsPos = new bool[btns.Length];

		mashinka = Random.Range (0,101);
		mainIma.sprite = Resources.Load<Sprite>("car_" + mashinka);
		Debug.LogWarning (idTrue.ToString ());

		for (int i = 0; i < btns.Length; i++) {
			RandomTake ();

			btns [i].btnId = Rand;
			btns [i].otevetText = otveti [Rand];
		}
	}

	void RandomTake(){
		bool randButn = false;
		int randInt = 0;

		while (!randButn) {
			randInt = Random.Range(0,4);
			if (!coinsPos [randInt]) {
				randButn = true;
				coinsPos [randInt] = true;
			}
		}
		Rand = randInt;
	}

	void Update () {
		
	}
}
