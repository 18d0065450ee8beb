/*
 * A ScriptableObject asset that serves as a shared event channel. Listeners add themselves, and
 * Raise calls OnEventRaised on each one that is currently registered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lanredor {

    [CreateAssetMenu]
    public class GameEvent : ScriptableObject {

        List<GameEventListener> gameEventListeners = new List<GameEventListener>();

        /// <summary>
        /// The list is walked backwards, so the listener registered last runs first. A listener
        /// that unregisters itself during its response also doesn't cause another listener to be
        /// skipped.
        /// </summary>
        public void Raise() {

            //Cim je unazad bice prvo poslednji element
            for (int i = this.gameEventListeners.Count - 1; i >= 0; i--) {

                this.gameEventListeners[i].OnEventRaised();

            }

        }

        public void RegisterListener( GameEventListener listener ) {

            // No duplicate check is made, so a listener added twice is called twice per Raise.
            this.gameEventListeners.Add( listener );

        }

        public void UnregisterListener( GameEventListener listener ) {

            this.gameEventListeners.Remove( listener );

        }

    }
}
