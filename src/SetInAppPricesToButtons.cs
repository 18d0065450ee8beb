/*
 * Sits on the menu scene's in-app menu. Its back action returns to the screen that opened the menu:
 * the world menu or the current world's level menu, as Variables.settingsWorlds/settingsLevels say.
 * Prices and purchases belong to the billing service.
 */
using UnityEngine;

public class SetInAppPricesToButtons : MonoBehaviour
{
    public Lanredor.MenuScene.MenuController gameControllerMenu;

    public void InAppBackButtonAction()
    {
        if (Variables.settingsWorlds)
        {
            gameControllerMenu.menuManagerScript.ShowMenu(gameControllerMenu.menus.world);
            gameControllerMenu.menuManagerScript.EnableObject(gameControllerMenu.menus.settingsSub);
            gameControllerMenu.settingsCoinsScript.RemoveBackButton(false);
        }
        else if (Variables.settingsLevels)
        {
            gameControllerMenu.ShowMainMenu();
            gameControllerMenu.settingsCoinsScript.AddBackButton();
        }
        SoundManager.Instance.SoundClickPlay();
    }
}
