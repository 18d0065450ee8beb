/*
 * Groups one world's objects: its card on the world menu (stars, lock, play button, animations) and
 * its level menu with the per-level lists, indexed by the level's place in the world.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Lanredor.MenuScene
{
    [Serializable]
    public class World
    {
        public GameObject worldCard;
        public Text stars;
        public GameObject lockInfo, starsCard, playButtonsWorld;
        public Animator imageAnimator;
        public Animation lockAnimation;

        public GameObject levelMenu;
        public HorizontalScrollSnap _horizontalScrollSnap;
        public List<GameObject> levels;
        public List<Text> numberOfStars;
        public List<TextExtender> unlockNextLevel, pointsToNextStar;
        public List<GameObject> starsInfoCards, nextStarInfoCards, playButtonsLevel, locks;
        public List<Animator> levelsAnimationHolders;
        public List<Image> mainMenuStarsInLevel;
        public List<GameObject> mainMenuLevelBigStars;
    }
}
