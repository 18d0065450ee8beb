/*
 * Persistent singleton that plays the game's audio sources, gating them by two flags, music and
 * sound, stored in PlayerPrefs as 1 for on and 0 for off. Music methods start a track only when
 * music is on and the track is not already playing, and stop the track when music has since been
 * turned off. Effect methods play only when sound is on. The toggle methods flip a flag, save it
 * and swap the sprite on the button the caller passes in.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance	 { get; private set; }	
	private static SoundManager _instance;
	
	// SOUNDS

	// finish menu
	public AudioSource soundFinishMenuPointsWon;
	public AudioSource soundFinishMenuCoinsReward;
	public AudioSource soundFinishMenuNextStar;
	public AudioSource soundFinishMenuStarsWon;
	public AudioSource soundLevelUnlock;
	public AudioSource soundClickOnClockInMenu;
	public AudioSource soundPeopleInFinishMenu;
	
	public AudioSource soundFinishScreen, soundBackgroundGameplay, soundBackgroundMenu, soundClick, soundCorrect, soundWrong, soundClockEnd, soundWinStar,
	soundClock, soundLogo, soundEyeBlink, soundShowMenuAnim, soundShowStartButton, soundMenusScroll, soundReadyGoCountdown,
	soundHintInactivity, soundHint, soundLevelFinished;
	
	/// <summary>
	/// Awake overwrites both with the saved values, defaulting to 1 when none were saved.
	/// </summary>
	public int musicOnOff = 1;
	public int soundOnOff = 1; 
	
	void OnValidate()
	{
		string message = "LANREDOR: Objektu: " + gameObject.name + " nedostaje rederenca!";

		if (soundFinishMenuPointsWon 		&&
			soundFinishMenuCoinsReward 		&&
			soundFinishMenuNextStar 		&&
			soundFinishMenuStarsWon 		&&
			soundLevelUnlock 				&&
			soundClickOnClockInMenu 		&&
			soundPeopleInFinishMenu 		&&
			soundFinishScreen 				&&
			soundBackgroundGameplay 		&&
			soundBackgroundMenu 			&&
			soundClick 						&&
			soundCorrect 					&&
			soundWrong 						&&
			soundClockEnd 					&&
			soundWinStar 					&&
			soundClock 						&&
			soundLogo 						&&
			soundEyeBlink 					&&
			soundShowMenuAnim 				&&
			soundShowStartButton 			&&
			soundMenusScroll 				&&
			soundReadyGoCountdown 			&&
			soundHintInactivity 			&&
			soundHint
			)
			return;
	}
	
	void Awake(){
		// A later copy, such as one in a reloaded scene, is destroyed at once, so the first
		// instance and its flags stay in use.
		if (Instance != null){		
		DestroyImmediate(gameObject);
		}	
		else{		
			DontDestroyOnLoad(gameObject);
			Instance = this;
			soundOnOff = PlayerPrefs.GetInt("soundOnOff", 1);
			musicOnOff = PlayerPrefs.GetInt("musicOnOff", 1);
		}	
	}

	/// <summary>
	/// Flips the flag and persists it without starting or stopping any track; the next Play call
	/// for a track stops it if music is now off.
	/// </summary>
	public void ToggleMusic(Image musicOnOffArgument, Sprite on, Sprite off)
	{
	    if (musicOnOff == 1)
	    {
	        musicOnOffArgument.sprite = off;
	        musicOnOff = 0;
	        PlayerPrefs.SetInt("musicOnOff", 0);
	    }
	    else
	    {
	        musicOnOffArgument.sprite = on;
	        musicOnOff = 1;
	        PlayerPrefs.SetInt("musicOnOff", 1);
	    }
	}

	/// <summary>
	/// Same pattern for sound; effects that are already playing are not stopped.
	/// </summary>
	public void ToggleSound(Image soundOnOffArgument, Sprite on, Sprite off)
	{
	    if (soundOnOff == 1)
	    {
	        soundOnOffArgument.sprite = off;
	        soundOnOff = 0;
	        PlayerPrefs.SetInt("soundOnOff", 0);
	    }
	    else
	    {
	        soundOnOffArgument.sprite = on;
	        soundOnOff = 1;
	        PlayerPrefs.SetInt("soundOnOff", 1);
	    }
	}
	
	public void BackgroundMusicPlay()
	{
		// Requires an assigned clip, since the start time comes from its length.
		if(musicOnOff == 1 && !soundBackgroundGameplay.isPlaying &&  soundBackgroundGameplay.clip)
		{
			// Starts at a random point in the track; example: a 120-second clip may start anywhere
			// from 0 to 120 seconds.
			float backgroundTime = Random.Range(0, soundBackgroundGameplay.clip.length);
			soundBackgroundGameplay.time = backgroundTime;
			soundBackgroundGameplay.Play();
		}
		else if(musicOnOff == 0 && soundBackgroundGameplay.isPlaying)
		{
			// Reached when music was turned off while this track played, so calling Play after
			// ToggleMusic silences it.
			soundBackgroundGameplay.Stop();
		}
	}
	
	public void BackgroundMusicStop()
	{
		// Acts only while music is on; with music off, the matching Play method is what stops the
		// track.
		if(musicOnOff == 1 && soundBackgroundGameplay.isPlaying && soundBackgroundGameplay.clip)
		{
			soundBackgroundGameplay.Stop();
		}
	}
	
	public void BackgroundMenuMusicPlay()
	{
		if(musicOnOff == 1 && !soundBackgroundMenu.isPlaying && soundBackgroundMenu.clip)
		{
			float backgroundTime = Random.Range(0, soundBackgroundMenu.clip.length);
			soundBackgroundMenu.time = backgroundTime;
			soundBackgroundMenu.Play();
		}
		else if(musicOnOff == 0 && soundBackgroundMenu.isPlaying)
		{
			soundBackgroundMenu.Stop();
		}
	}
	
	public void BackgroundMenuMusicStop()
	{
		if(musicOnOff == 1 && soundBackgroundMenu.isPlaying && soundBackgroundMenu.clip)
		{
			soundBackgroundMenu.Stop();
		}
	}
	
	public void FinishMenuMusicPlay()
	{
		if(musicOnOff == 1 && !soundFinishScreen.isPlaying && soundFinishScreen.clip)
		{
			// Unlike the background tracks, the finish track always plays from its start.
			soundFinishScreen.Play();
		}
		else if(musicOnOff == 0 && soundFinishScreen.isPlaying)
		{
			soundFinishScreen.Stop();
		}
	}
	
	public void FinishMenuMusicStop()
	{
		if(musicOnOff == 1 && soundFinishScreen.isPlaying && soundFinishScreen.clip)
		{
			soundFinishScreen.Stop();
		}
	}
	
	public void SoundClickPlay()
	{
		// No isPlaying check here, so a repeated call restarts the click from the beginning; the
		// correct, wrong and win-star sounds behave the same way.
		if(soundOnOff == 1 && soundClick.clip)
		{
			soundClick.Play();
		}
	}
	
	public void SoundCorrectPlay()
	{
		if(soundOnOff == 1 && soundCorrect.clip)
		{
			soundCorrect.Play();
		}
	}
	
	public void SoundWrongPlay()
	{
		if(soundOnOff == 1 && soundWrong.clip)
		{
			soundWrong.Play();
		}
	}
	
	public void SoundWinStarPlay()
	{
		if(soundOnOff == 1 && soundWinStar.clip)
		{
			soundWinStar.Play();
		}
	}
	
	public void ClockPlay()
	{
		if(soundOnOff == 1 && !soundClock.isPlaying && soundClock.clip)
		{
			soundClock.Play();
		}
	}
	
	public void ClockPlayStop()
	{
		// Stops regardless of soundOnOff, so a clock started before sound was turned off can still
		// be silenced.
		if(soundClock.isPlaying)
		{
			soundClock.Stop();
		}
	}

	public void ClockEndPlay()
	{
		if(soundOnOff == 1 && !soundClockEnd.isPlaying && soundClockEnd.clip)
		{
			soundClockEnd.Play();
		}
	}
	
	public void SoundLogoPlay()
	{
		// The null check lets this source be left unassigned; the methods above it assume their
		// sources are set.
		if(soundLogo != null && soundOnOff == 1 && !soundLogo.isPlaying && soundLogo.clip)
		{
			soundLogo.Play();
		}
	}
	
	public void SoundEyeBlink()
	{
		if(soundEyeBlink != null && soundOnOff == 1 && !soundEyeBlink.isPlaying && soundEyeBlink.clip)
		{
			soundEyeBlink.Play();
		}
	}
	
	public void SoundShowMenuAnimation()
	{
		if(soundShowMenuAnim != null && soundOnOff == 1 && !soundShowMenuAnim.isPlaying && soundShowMenuAnim.clip)
		{
			soundShowMenuAnim.Play();
		}
	}
	
	public void SoundShowStartButton()
	{
		if(soundShowStartButton != null && soundOnOff == 1 && !soundShowStartButton.isPlaying && soundShowStartButton.clip)
		{
			soundShowStartButton.Play();
		}
	}
	
	public void SoundMenusScroll()
	{
		if(soundMenusScroll != null && soundOnOff == 1 && !soundMenusScroll.isPlaying && soundMenusScroll.clip)
		{
			soundMenusScroll.Play();
		}
	}
	
	public void SoundReadyGoCountdown()
	{
		if(soundReadyGoCountdown != null && soundOnOff == 1 && !soundReadyGoCountdown.isPlaying && soundReadyGoCountdown.clip)
		{
			soundReadyGoCountdown.Play();
		}
	}
	
	public void SoundHintInactivity()
	{
		if(soundHintInactivity != null && soundOnOff == 1 && !soundHintInactivity.isPlaying && soundHintInactivity.clip)
		{
			soundHintInactivity.Play();
		}
	}
	
	public void SoundHint()
	{
		if(soundHint != null && soundOnOff == 1 && !soundHint.isPlaying && soundHint.clip)
		{
			soundHint.Play();
		}
	}
	
	// finish menu sounds
	public void SoundFinishMenuPointsWon()
	{
		// Finish-menu sounds follow the same rule and are skipped while their source is still
		// playing.
		if(soundFinishMenuPointsWon != null && soundOnOff == 1 && !soundFinishMenuPointsWon.isPlaying && soundFinishMenuPointsWon.clip)
		{
			soundFinishMenuPointsWon.Play();
		}
	}

	public void SoundFinishMenuCoinsReward()
	{
		if(soundFinishMenuCoinsReward != null && soundOnOff == 1 && !soundFinishMenuCoinsReward.isPlaying && soundFinishMenuCoinsReward.clip)
		{
			soundFinishMenuCoinsReward.Play();
		}
	}

	public void SoundFinishMenuNextStar()
	{
		if(soundFinishMenuNextStar != null && soundOnOff == 1 && !soundFinishMenuNextStar.isPlaying && soundFinishMenuNextStar.clip)
		{
			soundFinishMenuNextStar.Play();
		}
	}
	
	public void SoundFinishMenuStarsWon()
	{
		if(soundFinishMenuStarsWon != null && soundOnOff == 1 && !soundFinishMenuStarsWon.isPlaying && soundFinishMenuStarsWon.clip)
		{
			soundFinishMenuStarsWon.Play();
		}
	}
	
	public void SoundLevelUnlock()
	{
		if(soundLevelUnlock != null && soundOnOff == 1 && !soundLevelUnlock.isPlaying && soundLevelUnlock.clip)
		{
			soundLevelUnlock.Play();
		}
	}

	public void SoundClickOnClockInMenu()
	{
		if(soundClickOnClockInMenu != null && soundOnOff == 1 && !soundClickOnClockInMenu.isPlaying && soundClickOnClockInMenu.clip)
		{
			soundClickOnClockInMenu.Play();
		}
	}

	public void SoundPeopleInFinishMenu()
	{
		if(soundPeopleInFinishMenu != null && soundOnOff == 1 && !soundPeopleInFinishMenu.isPlaying && soundPeopleInFinishMenu.clip)
		{
			soundPeopleInFinishMenu.Play();
		}
	}
}
