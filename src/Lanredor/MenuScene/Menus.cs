/*
 * Groups the menu scene's screen root objects into one serialized field, so code can reach each
 * screen through a single reference.
 */
using System;
using UnityEngine;

namespace Lanredor.MenuScene
{
    [Serializable]
    public class Menus
    {
        public GameObject logo;
        public GameObject world;
        public GameObject settings;
        public GameObject settingsSub;
        public GameObject language;
        public GameObject rateUs;
        public GameObject crosPromo;
        public GameObject character;
        public GameObject videoForCoins;
        public GameObject inApp;
        public GameObject feedback;
        public GameObject turnWiFiOn;
    }
}
