using UnityEngine;
using System.Collections;
#if UNITY_ADS && !DISABLE_NATIVE_ADS
using UnityEngine.Advertisements;
#endif
#if UNITY_ANALYTICS
using UnityEngine.Analytics;
#endif
using UnityEngine.UI;

using System;

[RequireComponent(typeof(CanvasRenderer))]
[RequireComponent(typeof(RectTransform))]
public class NativeAdClass : MonoBehaviour
{

	[Header("Images:")]
	public Image 					coverImage;

	[Header("Buttons:")]
	public TextExtender 			callToAction;
	public Button 					callToActionButton;
	
	[Header("Texts:")]
    public TextExtender 			title;
    private Coroutine 				updateCoroutine;
	
	private bool 					isGameObjectRegisteredForImpression 	= false;
	private bool 					isCrossPromoPictureShown				= false;
	
	public Sprite[]					crossPromoImages;
	
	void OnEnable()
	{
		isGameObjectRegisteredForImpression = isCrossPromoPictureShown = false;
		gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
		gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
		updateCoroutine = StartCoroutine(UpdateCorutine());
	}
	
	IEnumerator UpdateCorutine()
	{
		WaitForSeconds delay = new WaitForSeconds(0.1f);

		while(true)
		{
			if(!isCrossPromoPictureShown)
			{
				int randomImage = GetRandomCrossPromo(crossPromoImages.Length);
				
				coverImage.sprite = crossPromoImages[randomImage];

				gameObject.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
				gameObject.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);

				string nativeInfo = string.Empty;
				if (randomImage == 0)
				{
					nativeInfo = GeneralSettings.gameOneNativeInfo;
					title.Set(LanguageManager.CrossPromoGameOne);
				}
				else if (randomImage == 1)
				{
					nativeInfo = GeneralSettings.gameTwoNativeInfo;
					title.Set(LanguageManager.CrossPromoGameTwo);
				}
				else if(randomImage == 2)
				{
					nativeInfo = GeneralSettings.gameThreeNativeInfo;
					title.Set(LanguageManager.CrossPromoGameThree);
				}
				else
				{
					nativeInfo = GeneralSettings.gameFourNativeInfo;
					title.Set(LanguageManager.CrossPromoGameFour);
				}

				callToActionButton.onClick.RemoveAllListeners();
				callToActionButton.onClick.AddListener(() => {
                    GeneralSettings.showSplash = false;
                    Application.OpenURL("market://details?id=" + nativeInfo + "&referrer=utm_source%3D" + GeneralSettings.GameName + "%26utm_campaign%3DNativeCP");
				});
				
				callToAction.Set(LanguageManager.playNow);

				isCrossPromoPictureShown = !isCrossPromoPictureShown;
			}

			yield return delay;
		}
	}
	
	int GetRandomCrossPromo(int crossPromoImagesLength)
	{
		int randomValue = UnityEngine.Random.Range(0, crossPromoImagesLength);
		string[] crossPromoOptions = {GeneralSettings.gameOneNativeInfo.ToLower(),
			               GeneralSettings.gameTwoNativeInfo.ToLower(),
			               GeneralSettings.gameThreeNativeInfo.ToLower(),
			               GeneralSettings.gameFourNativeInfo.ToLower()};
			            		
		string gameCompareString = GeneralSettings.GameName.ToLower();
		
		while(crossPromoOptions[randomValue].Contains(gameCompareString))
		{
			randomValue	= UnityEngine.Random.Range(0, crossPromoImagesLength);
		}
		
		return randomValue;
	}
	
	void OnDestroy()
	{
		if(updateCoroutine != null)
		{
			StopCoroutine(updateCoroutine);
		}
	}

	void AdChoicesButton(){}
}
