/*
 * Runs the pause screen. Once its object is active, it switches to menu music, sets the shared
 * Variables.pauseOn flag, and picks each toggle button's sprite from SoundManager's on/off values,
 * where 1 means on. The buttons forward toggles to SoundManager, and Quit returns to the Loading
 * scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
	// Reference to music button image
	public Image pauseMusicButton;
	// Reference to sound button image
	public Image pauseSoundButton;
	// On or off sprite
	public Sprite buttonOn, buttonOff;

    private void OnValidate()
    {
    }

    void Start()
	{
		StartCoroutine(PauseMenuStart(gameObject));
	}

	IEnumerator PauseMenuStart(GameObject pauseMenu)
	{
		while (!pauseMenu.activeSelf)
		{
			yield return null;
		}

        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();

        Variables.pauseOn = true;

		pauseMusicButton.sprite = SoundManager.Instance.musicOnOff == 1 ? buttonOn : buttonOff;
		pauseSoundButton.sprite = SoundManager.Instance.soundOnOff == 1 ? buttonOn : buttonOff;
	}



    /// <summary>
    /// EXIT BUTTON
    /// </summary>
    public void QuitButton()
    {
        Variables.firstRun = false;
        SoundManager.Instance.SoundClickPlay();

        // Uses the same flag and Loading scene as the results screen's Continue button.
        Variables.isLoadingFromGame = true;
        SceneManager.LoadScene("Loading");
    }

    public void ClickSoundPlay()
    {
        SoundManager.Instance.SoundClickPlay();
    }

    /// <summary>
    /// SOUND EFFECTS BUTTON
    /// </summary>
    public void ClickSoundButton()
	{
		SoundManager.Instance.ToggleSound(pauseSoundButton, buttonOn, buttonOff);
		SoundManager.Instance.SoundClickPlay();
	}

	/// <summary>
	/// BACKGROUND MUSIC BUTTON
	/// </summary>
	public void BackgroundMusicButton()
	{
		// musicOnOff is read before ToggleMusic runs, so this object's own AudioSource is stopped
		// when music was on and played when it was off.
		if (SoundManager.Instance.musicOnOff == 1)
		{
			if (GetComponent<AudioSource>() != null)
            {
				GetComponent<AudioSource>().Stop();
			}
		}
		else
		{
			if (GetComponent<AudioSource>() != null)
			{
				GetComponent<AudioSource>().Play();
			}
		}
		SoundManager.Instance.ToggleMusic(pauseMusicButton, buttonOn, buttonOff);
        SoundManager.Instance.BackgroundMenuMusicPlay();
	}
}
