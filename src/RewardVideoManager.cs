using UnityEngine;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif
using UnityEngine.UI;

public class RewardVideoManager : MonoBehaviour {
	
	public static RewardVideoManager Instance { get; private set; }
	private static RewardVideoManager _instance;

	GameObject coinsWin;
	Animator coinsWinAnimator;
	int coinsWinStateHash;
	TextExtender coinsWinText;
	
	void Awake ()
	{
		
		if(Instance != null)
		{
			DestroyImmediate(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
			coinsWinStateHash = Animator.StringToHash("Base Layer.CoinsWinAnimation");
		}	
	}
	
	public void RewardVideoCompleted(string videoShown)
	{
		if(videoShown.Equals("true"))
		{
			coinsWin = GameObject.Find("Coins Win");
            
			if(coinsWin != null)
			{
				coinsWinText = coinsWin.transform.Find("AnimationHolder/Text").GetComponent<TextExtender>();
				coinsWinText.text = "+100";
				coinsWinText.lineSpacing = 1f;
				coinsWinText.resizeTextMaxSize = 60;
				coinsWinAnimator = coinsWin.transform.Find("AnimationHolder").GetComponent<Animator>();
				coinsWinAnimator.Play(coinsWinStateHash, -1, 0f);
			}

			GeneralSettings.coins += 100;
			PlayerPrefs.SetInt("coins", GeneralSettings.coins);
			PlayerPrefs.Save();
		}
		else
		{
			coinsWin = GameObject.Find("Coins Win");

			if(coinsWin != null)
			{
				coinsWinText = coinsWin.transform.Find("AnimationHolder/Text").GetComponent<TextExtender>();
				coinsWinText.Set(LanguageManager.VideoNotAvailable);
				coinsWinText.lineSpacing = 0.9f;
				coinsWinText.resizeTextMaxSize = 40;
				coinsWinAnimator = coinsWin.transform.Find("AnimationHolder").GetComponent<Animator>();
				coinsWinAnimator.Play(coinsWinStateHash, -1, 0f);
			}
		}
		
	}
}
