/*
 * Writes a status message and colour into the Text component on this object. Alive is green, shot
 * is yellow and dead is red. The public methods take no parameters, so they can be picked as
 * UnityEvent responses, such as a GameEventListener's response.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Lanredor {

    public class UITextController : MonoBehaviour {

        Text messageText;

        const string YOU_ARE_ALIVE = "YOU ARE ALIVE";
        const string YOU_ARE_DEAD = "YOU ARE DEAD";
        const string YOU_ARE_SHOOTED = "YOU ARE SHOOTED";

        private void OnValidate() {

            if ( String.IsNullOrEmpty( this.gameObject.scene.name ) )
                return;

        }

        void Awake() {

            // A Text on this same object is required. Every public method below writes through
            // this reference, which is cached in Awake.
            this.messageText = GetComponent<Text>();

        }

        public void OnPlayerAliveText() {

            this.messageText.text = YOU_ARE_ALIVE;
            this.messageText.color = Color.green;

        }

        public void OnPlayerDied() {

            this.messageText.text = YOU_ARE_DEAD;
            this.messageText.color = Color.red;

        }

        public void OnPlayerShooted() {

            this.messageText.text = YOU_ARE_SHOOTED;
            this.messageText.color = Color.yellow;

        }

    }
}
