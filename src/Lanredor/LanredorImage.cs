/*
 * An Image subclass that adds nothing else to Image.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lanredor {
    public class LanredorImage : Image {

        private void OnValidate() {
        }

    }
}
