/*
 * Backs the settings screen. Start paints the music and sound buttons from the sound manager's 1/0
 * switches and labels the notifications button. The toggle handlers flip each setting and refresh
 * its sprite or label, and ShowMenu returns to whichever screen opened settings.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    public Lanredor.MenuScene.MenuController gameControllerMenu;
    public MenuManager menuManager;
    public Sprite buttonOn, buttonOff;
    public TextExtender notificationsButtonText;
    public Image settingsMusicButton, settingsSoundButton;
    public GameObject worldMenu;

    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name)) return;
    }
    void Start()
    {
        settingsMusicButton.sprite = SoundManager.Instance.musicOnOff == 1 ? buttonOn : buttonOff;
        settingsSoundButton.sprite = SoundManager.Instance.soundOnOff == 1 ? buttonOn : buttonOff;

        notificationsButtonText.Set(GeneralSettings.showNotifications ? LanguageManager.notificationsONBtn : LanguageManager.notificationsOFFBtn);
    }
    /// <summary>
    /// One origin flag is expected to be set; with neither set, nothing happens.
    /// </summary>
    public void ShowMenu()
    {
        if (Variables.settingsWorlds) menuManager.ShowMenu(worldMenu);
        else if (Variables.settingsLevels) gameControllerMenu.ShowMainMenu();
    }
    public void BackgroundMusicButton()
    {
        SoundManager.Instance.ToggleMusic(settingsMusicButton, buttonOn, buttonOff);
        // Menu music is started again after each toggle, in either direction.
        SoundManager.Instance.BackgroundMenuMusicPlay();
    }
    public void ClickSoundButton()
    {
        SoundManager.Instance.ToggleSound(settingsSoundButton, buttonOn, buttonOff);
        SoundManager.Instance.SoundClickPlay();
    }
    public void ClickSoundPlay()
    {
        SoundManager.Instance.SoundClickPlay();
    }
    /// <summary>
    /// The bool and its int copy are kept in step, true with 1 and false with 0, and the same
    /// choice is sent to the notification service.
    /// </summary>
    public void NotificationsOnOff()
    {
        if(GeneralSettings.showNotifications == true)
        {
            GeneralSettings.showNotifications = false;
            GeneralSettings.showNotificationsInt = 0;

            notificationsButtonText.Set(LanguageManager.notificationsOFFBtn);
            BannerAndInterstital.Instance.SendFirebaseNotifications(false);
        }
        else
        {
            GeneralSettings.showNotifications = true;
            GeneralSettings.showNotificationsInt = 1;

            notificationsButtonText.Set(LanguageManager.notificationsONBtn);
            BannerAndInterstital.Instance.SendFirebaseNotifications(true);
        }
    }
}
