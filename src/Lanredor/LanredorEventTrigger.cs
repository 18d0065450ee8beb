/*
 * An EventTrigger subclass. Its OnValidate skips objects outside a scene, then builds a message
 * naming the object and visits each trigger entry's persistent callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Lanredor {
    public class LanredorEventTrigger : EventTrigger {

        private void OnValidate() {

            if ( string.IsNullOrEmpty( this.gameObject.scene.name ) )
                return;

            string message = "LANREDOR: Event Trigger na objektu " + gameObject.name +
                " nema odgovarajucu referencu!";

            foreach (EventTrigger.Entry entry in this.triggers) {

                EventTrigger.TriggerEvent callBack = entry.callback;

                for (int i = 0; i < callBack.GetPersistentEventCount(); ++i) {

                }

            }

        }

    }
}
