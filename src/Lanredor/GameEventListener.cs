/*
 * Connects a GameEvent asset to responses wired in the inspector. The component is registered on
 * gameEvent only while it is enabled, and each Raise invokes the response UnityEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Lanredor {

    public class GameEventListener : MonoBehaviour {

        public GameEvent gameEvent = null;

        public UnityEvent response;

        private void OnValidate() {

            if ( String.IsNullOrEmpty( this.gameObject.scene.name ) )
                return;

            int count = this.response.GetPersistentEventCount();

            if ( count <= 0 )
                return;

            for (int i = 0; i < count; ++i) {

            }

        }

        private void OnEnable() {

            // Registering in OnEnable and removing in OnDisable stops disabled or destroyed
            // objects from being called. gameEvent must be assigned before the component is
            // enabled.
            this.gameEvent.RegisterListener( this );
        }

        private void OnDisable() {

            this.gameEvent.UnregisterListener( this );
        }


        public void OnEventRaised() {

            this.response.Invoke();

        }

    }
}
