/*
 * Groups the start screen's cross-promotion card: the promoted game's title and icon, the animator
 * that shows the card, and the card's objects hidden when there is nothing to promote.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanredor.MenuScene
{
    [Serializable]
    public class StartCrossPromo
    {
        public TextExtender crossPromoGameName;
        public RawImage crossPromoGameImage;
        public Animator crossPromoAnimator;
        public GameObject[] crossPromoObjects;
    }
}
