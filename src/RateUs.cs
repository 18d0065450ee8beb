/*
 * Handles the rate-us window: opens the app's store page, plays a thank-you animation, then
 * returns to the current world's level menu.
 */
using UnityEngine;
using System.Collections;
using Lanredor.MenuScene;

public class RateUs : MonoBehaviour {

    public Lanredor.MenuScene.MenuController gameControllerMenu;
	public MenuManager menuManagerScript;
	public Animator thankYouAnimation;

	void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name))
            return;
    }

    public void RateUsButton()
	{
		HelperClass.EnableOrDisableButtonsInteractivityInMenu(gameObject);
		GeneralSettings.isGameRated = 0;
		// With showSplash false, LogCollector writes no log file when the app pauses on leaving
		// for the store.
		GeneralSettings.showSplash = false;
		PlayerPrefs.SetInt("remindMeLater", 0);
		// Saved before OpenURL, since the app may be paused right after it.
		PlayerPrefs.Save();
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + AndroidNativeFunctions.GetAppInfo().packageName);

		StartCoroutine("WaitForThankYouAnimation");
	}

	IEnumerator WaitForThankYouAnimation()
	{
		thankYouAnimation.Play(Animator.StringToHash("Base Layer.CoinsWinAnimation"), -1, 0f);

		// Waits at least one frame so the restarted state is current before normalizedTime is
		// read; 1 means one full play.
		do
		{	
			yield return null;
		}
		while(thankYouAnimation.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f);

		CloseRateUsWindow();
	}

	public void CloseRateUsWindow()
	{
		// Calls the same helper as RateUsButton on the same object before the menus are shown
		// again.
		HelperClass.EnableOrDisableButtonsInteractivityInMenu(gameObject);
		menuManagerScript.ShowMenu(gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu);
		menuManagerScript.EnableObject(gameControllerMenu.menus.settingsSub);
	}
}
