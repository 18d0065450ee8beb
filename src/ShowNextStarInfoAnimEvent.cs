/*
 * Shows the current level's stars as "N/5" and, on an animation event, plays the three particle
 * systems for that star count. The count is read from GeneralSettings.starsWonInLevel, indexed by
 * GeneralSettings.currentLevel, once in Awake and again each time PlayStarParticles fires. The
 * label therefore shows the value at the moment of the event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowNextStarInfoAnimEvent : MonoBehaviour 
{
    public HighScoreMenu highScoreScript;

    /// <summary>
    /// This is the label that receives the "N/5" text.
    /// </summary>
    public Text numberOfStars;

    //star 1
    public ParticleSystem particleSystem1_1;
    /// <summary>
    /// Each star count has three systems, and the number after the underscore is the count whose
    /// case in PlayStarParticles plays them.
    /// </summary>
    public ParticleSystem particleSystem3_1;
    public ParticleSystem particleSystem2_1;

    //star 2
    public ParticleSystem particleSystem1_2;
    public ParticleSystem particleSystem3_2;
    public ParticleSystem particleSystem2_2;

    //star 3
    public ParticleSystem particleSystem1_3;
    public ParticleSystem particleSystem3_3;
    public ParticleSystem particleSystem2_3;

    //star 4
    public ParticleSystem particleSystem1_4;
    public ParticleSystem particleSystem3_4;
    public ParticleSystem particleSystem2_4;

    //star 5
    public ParticleSystem particleSystem1_5;
    public ParticleSystem particleSystem3_5;
    public ParticleSystem particleSystem2_5;

    void Awake()
    {
        // Example: if starsWonInLevel[currentLevel] is 3, the label reads "3/5" as soon as the
        // object wakes.
        this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
    }

    //animation
    public void PlayStarParticles()
    {
        // Only counts 1 to 5 play particles, and only the trio for that exact count, not one trio
        // per earned star. Example: a count of 4 plays particleSystem1_4, 2_4 and 3_4 and sets
        // "4/5".
        switch(GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel])
        {
            //star 1
            case 1: this.particleSystem1_1.GetComponent<ParticleSystem>().Play();
                    this.particleSystem2_1.GetComponent<ParticleSystem>().Play();
                    this.particleSystem3_1.GetComponent<ParticleSystem>().Play();
                    this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
                break;

            //star 2
            case 2: this.particleSystem1_2.GetComponent<ParticleSystem>().Play();
                    this.particleSystem2_2.GetComponent<ParticleSystem>().Play();
                    this.particleSystem3_2.GetComponent<ParticleSystem>().Play();
                    this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
                break;

            //star 3
            case 3: this.particleSystem1_3.GetComponent<ParticleSystem>().Play();
                    this.particleSystem2_3.GetComponent<ParticleSystem>().Play();
                    this.particleSystem3_3.GetComponent<ParticleSystem>().Play();
                    this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
                break;

            //star 4
            case 4: this.particleSystem1_4.GetComponent<ParticleSystem>().Play();
                    this.particleSystem2_4.GetComponent<ParticleSystem>().Play();
                    this.particleSystem3_4.GetComponent<ParticleSystem>().Play();
                    this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
                break;

            //star 5
            case 5: this.particleSystem1_5.GetComponent<ParticleSystem>().Play();
                    this.particleSystem2_5.GetComponent<ParticleSystem>().Play();
                    this.particleSystem3_5.GetComponent<ParticleSystem>().Play();
                    this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
                break;

            // Any other count, including 0, plays no particles and only refreshes the label, for
            // example "0/5".
            default:
                    this.numberOfStars.text = GeneralSettings.starsWonInLevel[GeneralSettings.currentLevel] + "/5";
                break;
        }
    }

    /// <summary>
    /// This is a separate event, so the animation clip controls when the star sound plays relative
    /// to the particles.
    /// </summary>
    public void WinStarSound()
    {
        SoundManager.Instance.SoundWinStarPlay();
    }
}
