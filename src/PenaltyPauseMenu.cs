/*
 * Runs a five-second penalty pause. Starting it silences the clock, switches to menu music and
 * sets the global flags that end gameplay and the normal pause. Update then counts down on screen
 * and swaps the digits for the continue button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PenaltyPauseMenu : MonoBehaviour
{
    public GameObject penaltyContinueButton, numbers;
    public Text timeForPenaltyText;

    private float timeForPenaltyFloat;
    private int timeForPenaltyInt;
    private void OnValidate()
    {
        if (string.IsNullOrEmpty(gameObject.scene.name)) return;
    }
    void Start()
    {
        if (SoundManager.Instance.soundClock.isPlaying) SoundManager.Instance.ClockPlayStop();
        StartCoroutine(PenaltyPauseMenuStart(gameObject));
    }
    /// <summary>
    /// Start runs only on an active object, so this loop exits at once and the timer is set before
    /// the first Update.
    /// </summary>
    private IEnumerator PenaltyPauseMenuStart(GameObject penaltyPauseMenu)
    {
        while (!penaltyPauseMenu.activeSelf) yield return null;

        SoundManager.Instance.BackgroundMusicStop();
        SoundManager.Instance.BackgroundMenuMusicPlay();

        Variables.startGame = Variables.pauseOn = false;
        Variables.penaltyPauseOn = true;

        if (penaltyContinueButton.activeSelf) penaltyContinueButton.SetActive(false);
        if (!numbers.activeSelf) numbers.SetActive(true);

        timeForPenaltyFloat = 5f;
        timeForPenaltyInt = 5;
    }
    void Update()
    {
        if (Variables.penaltyPauseOn) ManagePenaltyWindow();
    }

    void ManagePenaltyWindow()
    {
        if (timeForPenaltyFloat > 0f)
        {
            timeForPenaltyFloat -= Time.deltaTime;
            // The cast truncates: with 4.3 seconds left the text shows 4, and during the final
            // second it shows 0.
            timeForPenaltyInt = (int)timeForPenaltyFloat;
            timeForPenaltyText.text = timeForPenaltyInt.ToString();
        }
        else
        {
            numbers.SetActive(false);
            penaltyContinueButton.SetActive(true);
        }
    }
}
