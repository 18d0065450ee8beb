/*
 * Drives the coins part of the settings menu. The back button shows only when the current world's
 * level menu is open, and each social reward button hides once its reward is taken. A tap opens
 * the page, adds 100 coins and saves the coin total and the taken flag to PlayerPrefs. It can also
 * clear the asset cache or restart the tutorial scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SettingsCoinsSubMenu : MonoBehaviour
{
    public GameObject backButton, fbLikeBtn, twitterLikeBtn, instagramLikeBtn;
    public Lanredor.MenuScene.MenuController gameControllerMenu;

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name)) return;
    }
    /// <summary>
    /// If neither the world card nor the level menu is active, the back button keeps its scene
    /// state.
    /// </summary>
    void Start()
    {
        if (gameControllerMenu.worlds[GeneralSettings.currentWorld].worldCard.activeInHierarchy) backButton.SetActive(false);
        else if (gameControllerMenu.worlds[GeneralSettings.currentWorld].levelMenu.activeInHierarchy) backButton.SetActive(true);
    }
    /// <summary>
    /// Each button's parent is the visible row. The flags are 0 until the reward is taken and 1
    /// after, so rows for taken rewards stay hidden on every reopen.
    /// </summary>
    void OnEnable()
    {
        fbLikeBtn.transform.parent.gameObject.SetActive(Variables.isFBPageLiked == 0);
        twitterLikeBtn.transform.parent.gameObject.SetActive(Variables.isTwitterPageLiked == 0);
        instagramLikeBtn.transform.parent.gameObject.SetActive(Variables.isInstagramPageLiked == 0);
    }
    public void AddBackButton()
    {
        backButton.SetActive(true);
    }
    public void RemoveBackButton(bool playSound)
    {
        backButton.SetActive(false);
        if (playSound) SoundManager.Instance.SoundClickPlay();
    }
    public void FacebookLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;

        fbLikeBtn.transform.parent.gameObject.SetActive(false);

        // The saved language picks which network's page opens. For each network, the app link is
        // used when its app is installed, otherwise the web page.
        if (PlayerPrefs.GetString("choosenLanguage") == "_ru")
            Application.OpenURL(AndroidNativeFunctions.isInstalledApp("com.vkontakte.android") ? "vk://vk.example/examplegames" : "https://vk.example/examplegames");
        else
            Application.OpenURL(AndroidNativeFunctions.isInstalledApp("com.facebook.katana") ? "fb://page/0000000000000000" : "https://www.facebook.example/ExampleGames");

        // The reward is granted as soon as the page opens. The row was hidden first, so the button
        // is gone before a second tap.
        Variables.isFBPageLiked = 1;

        GeneralSettings.coins += 100;

        PlayerPrefs.SetInt("coins", GeneralSettings.coins);
        PlayerPrefs.SetInt("isFBPageLiked", Variables.isFBPageLiked);
        // Saving flushes the coin total and the flag together, so a restart keeps both the payout
        // and the hidden row.
        PlayerPrefs.Save();
    }
    public void TwitterLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;

        twitterLikeBtn.transform.parent.gameObject.SetActive(false);
        Application.OpenURL("https://twitter.example/ExampleGames");

        Variables.isTwitterPageLiked = 1;

        GeneralSettings.coins += 100;

        PlayerPrefs.SetInt("coins", GeneralSettings.coins);
        PlayerPrefs.SetInt("isTwitterPageLiked", Variables.isTwitterPageLiked);
        PlayerPrefs.Save();
    }
    public void InstagramLikePage()
    {
        SoundManager.Instance.SoundClickPlay();
        GeneralSettings.showSplash = false;

        instagramLikeBtn.transform.parent.gameObject.SetActive(false);

        Application.OpenURL(AndroidNativeFunctions.isInstalledApp("com.instagram.android") ? "instagram://user?username=example.games" : "https://www.instagram.example/example.games/");

        Variables.isInstagramPageLiked = 1;

        GeneralSettings.coins += 100;

        PlayerPrefs.SetInt("coins", GeneralSettings.coins);
        PlayerPrefs.SetInt("isInstagramPageLiked", Variables.isInstagramPageLiked);
        PlayerPrefs.Save();
    }
    public void ClearAllCashe()
    {
         Caching.CleanCache();
    }
    public void LoadTutorial()
    {
        GeneralSettings.isTutorial = 0;
        SceneManager.LoadSceneAsync("Tutorial");
    }
}
