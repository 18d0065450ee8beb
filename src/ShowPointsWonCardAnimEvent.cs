using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Passes an animation event on to highScoreScript.ShowPointsWonCard.
/// </summary>
public class ShowPointsWonCardAnimEvent : MonoBehaviour 
{
    public HighScoreMenu highScoreScript;

    //animation
    public void PlayPointsWon()
    {
        this.highScoreScript.ShowPointsWonCard();
    }
}
