using System.Collections;
using UnityEngine;
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class gBanner : MonoBehaviour {

	public string bannerServerURL = "http://203.0.113.10/banners/";

	protected string bannerAppURL=string.Empty;

	public bool showOnStart;

	public float delay;

	protected Canvas CanvasBanner
	{
		get { return transform.GetComponentInParent<Canvas>(); } 
	}

	public Image uiBannerImg;

	void Start()
	{
		if (showOnStart) {
			Show ();
		} else {
			delay = -1;
		}
	}

	void Show()
	{
		StartCoroutine ("ShowBanner");
	}

	IEnumerator ShowBanner()
	{
		string platfn = "Default";

		#if UNITY_EDITOR
		platfn = "Default";
		#elif UNITY_IOS
			platfn="ios";
		#elif UNITY_ANDROID
		platfn = "android";
		#endif

		yield return new WaitForSeconds (delay > 0 ? delay : 0.15f);

		Debug.Log ("Banner active");

		//Override Banner find
		WWW wwwOverride = new WWW(bannerServerURL+"override_"+platfn+".txt");
		yield return wwwOverride;

		//Create and modify a List
		List<string> overrideNames = wwwOverride.text.Split(new [] { '\n', ';', ',', ' '}).ToList();
		int overrideIndex = overrideNames.IndexOf(Application.bundleIdentifier);

		string overrideName = overrideIndex==-1? string.Empty: overrideIndex<overrideNames.Count-1? overrideNames[overrideIndex+1]:string.Empty;

		WWW bannerList;
		if (!string.IsNullOrEmpty (overrideName)) {
			bannerList = new WWW(bannerServerURL+overrideName.ToLower()+"_"+platfn+".txt");
		} else {
			bannerList = new WWW(bannerServerURL+Application.companyName.ToLower()+"_"
				+platfn+".txt");
		}

		yield return bannerList;

		if (!string.IsNullOrEmpty (bannerList.text) && bannerList.text [0] != '<') {

			Debug.LogError (bannerList.text);

			List<string> bannerImages = new List<string>();
			List<string> bannerURLs = new List<string> ();
			int numOfRow=0;

			using (StringReader reader = new StringReader (bannerList.text)) {
				string line;

				while( (line=reader.ReadLine())!=null ){

					string[] parts = line.Split(new[] { ';', ',' });
					if (parts.Length < 2) {
						continue;
					}
					bannerImages.Add(parts[0]);
					bannerURLs.Add (parts[1]);
					numOfRow++;
				}

			}

			if (numOfRow == 0) {
				yield break;
			}

			int indRand = UnityEngine.Random.Range (0,numOfRow);

			WWW img = new WWW (bannerImages [indRand]);

			//Activate banner Canvas and set the image and URL-components

			yield return img;

			uiBannerImg.sprite = Sprite.Create(img.texture,new Rect(0,0,img.texture.width,img.texture.height),new Vector2(img.texture.width/2,img.texture.height/2));
			CanvasBanner.enabled = true;
			bannerAppURL=bannerURLs[indRand];

			Debug.LogError ("END BANNER");
		}
	}

	public void BtnBanner()
	{
		Debug.Log ("OPEN");
		Application.OpenURL (bannerAppURL);
		CanvasBanner.enabled = false;
	}


}
