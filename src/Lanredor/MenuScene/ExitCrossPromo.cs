/*
 * Groups the exit cross-promotion list: one icon and one title per promoted game, in the same order.
 */
using System;
using UnityEngine.UI;

namespace Lanredor.MenuScene
{
    [Serializable]
    public class ExitCrossPromo
    {
        public RawImage[] crossPromoGameImages;
        public TextExtender[] crossPromoGameNames;
    }
}
