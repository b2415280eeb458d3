/*
 * Main menu. Every button plays a click sound. New and load hide this canvas, show the loading
 * canvas and load scene 1 asynchronously while the bar tracks progress. LoadGame also stores
 * "Load" = 1, which the inventory reads to skip starter items. An ad is shown 1.8 seconds after
 * the menu starts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    Canvas mainCan;
    public Canvas loadCan;
    public Image loadBar;
    AudioSource audio;
    public string gameAccountName;
    public string gamePackageName;
    public AsyncOperation asyncLoad;

	// Use this for initialization
	void Start () {
        mainCan = GetComponent<Canvas>();
        audio = GetComponent<AudioSource>();
        StartCoroutine(AdsShow());
	}


    IEnumerator LoadLevel()
    {
        asyncLoad = Application.LoadLevelAsync(1);
        while(!asyncLoad.isDone)
        {
            // The bar is set to the load progress once per frame until the load reports done.
            loadBar.fillAmount = asyncLoad.progress;
            print(loadBar.fillAmount.ToString());
            yield return null;
        }
        yield return asyncLoad;
    }

    public void NewGame()
    {
        audio.Play();
        mainCan.enabled = false;
        loadCan.enabled = true;
        StartCoroutine(LoadLevel());
    }

    public void LoadGame()
    {
        audio.Play();
        PlayerPrefs.SetInt("Load", 1);
        mainCan.enabled = false;
        loadCan.enabled = true;
        StartCoroutine(LoadLevel());
    }

    public void ExitGame()
    {
        audio.Play();
        Application.Quit();
    }

    public void MoreApps()
    {
        audio.Play();
        // Opens the store search for the publisher in gameAccountName. ReviewApp opens the store
        // page for gamePackageName.
        Application.OpenURL("market://search?q=pub:" + gameAccountName); 
    }

    public void ReviewApp()
    {
        audio.Play();
        Application.OpenURL("market://details?id=" + gamePackageName);
    }

    IEnumerator AdsShow()
    {
        yield return new WaitForSeconds(1.8f);
        Ads.ShowAd();
    }
}
