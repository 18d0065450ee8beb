/*
 * A Unity UI Button subclass. Its OnValidate returns early for objects outside a scene, such as
 * prefab assets, and otherwise builds a message naming the object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanredor.Sandbox {

    public class LanredorButton : Button {

        private void OnValidate() {

            if ( String.IsNullOrEmpty( this.gameObject.scene.name ) )
                return;

            string message = "LANREDOR: Button komponenta na objektu " + gameObject.name +
                " nema odgovarajucu referencu!";

            for (int i = 0;
                i < this.onClick.GetPersistentEventCount();
                ++i) {

            }

        }

    }
}
