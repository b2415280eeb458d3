/*
 * Runs a random multiple-choice round. Start fills a list of 99 generated questions and shows one,
 * NextLevel picks a question and wires the answer buttons in shuffled order, and each button's
 * handler calls Answer, which scores the pick and shows the win or lose panel. The totals in
 * countTrue and countFalse only reach the screen at the start of the next NextLevel call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Test : MonoBehaviour {

    public GameObject finishWin;
    public GameObject finishLose;
    public int currentId;
    public Button[] buttons;
    public Text Vopros;
    public Text counts;
   

    public int countTrue;
    public int countFalse;

  

    public List<qu> listQU;

    public struct qu {
        public string vopros;
        public string[] otvet;
        public int pravilnii;

        public qu(string vopr, string[] otv, int pr)
        {
            vopros = vopr;
            otvet = otv;
            pravilnii = pr;
        }
    }
    
	// Use this for initialization
	void Start () {
        string[] answers = new string[4] { "Ответ 1", "Ответ 2", "Ответ 3", "Ответ 4" };
        listQU = new List<qu>();
       
        // Labels run 1 to 99. Every entry shares one answers array, and the int Range overload
        // excludes its upper bound, so the correct number is 1 to 4.
        for(int i = 1; i < 100; i++)
        {
            listQU.Add(new qu("Вопрос " + i, answers, Random.Range(1, 5)));
        }
        
        
        

        NextLevel();
	}
	
    public void Answer(int id)
    {
        if (listQU[currentId].pravilnii == id)
        {
            countTrue += 1;
            Finish(true);
        }
        else
        {
            countFalse += 1;
            Finish(false);
        }
    }

	public void NextLevel () {
        counts.text = string.Format("Правильных {0} | Не правильных {1}", countTrue, countFalse);
        finishWin.SetActive(false);
        finishLose.SetActive(false);
        currentId = Random.Range(0, listQU.Count);
        qu cur = listQU[currentId];

        Vopros.text = string.Format("{0} ({1})", cur.vopros, cur.pravilnii);

        // Deals the numbers 1 to 4 without repeats. For example, from [1,2,3,4] a pick of 2 gives
        // answer 3 and leaves [1,2,4]. With four values to draw from, the loop expects at most
        // four buttons.
        List<int> answersLeft = new List<int>();

        answersLeft.Add(1);
        answersLeft.Add(2);
        answersLeft.Add(3);
        answersLeft.Add(4);
        for (int i = 0; i < buttons.Length; ++i)
        {
            int pick = Random.Range(0, answersLeft.Count);
            int answer = answersLeft[pick];
            answersLeft.Remove(answersLeft[pick]);

            buttons[i].onClick.RemoveAllListeners();
            // Clearing first stops handlers from earlier questions firing too. Each lambda
            // captures its own answer because that variable is declared inside the loop.
            buttons[i].onClick.AddListener(() => { Answer(answer); });
            buttons[i].GetComponentInChildren<Text>().text = cur.otvet[answer - 1];

        }



    }

    void Finish(bool win)
    {
        if (win) finishWin.SetActive(true);
        else finishLose.SetActive(true);
    }
}
