/*
 * Three parameterless public methods, each raising one GameEvent asset. They can be called from
 * UnityEvents, and every GameEventListener bound to onPlayerAlive, onPlayerDamaged or onPlayerDead
 * then runs its response.
 */
using System;
using UnityEngine;

namespace Lanredor {

    public class PlayerController : MonoBehaviour {

        [Header( "Events" )]
        [SerializeField]
        GameEvent onPlayerAlive = default;
        [SerializeField]
        GameEvent onPlayerDamaged = default;
        [SerializeField]
        GameEvent onPlayerDead = default;

        private void OnValidate() {

            if ( String.IsNullOrEmpty( this.gameObject.scene.name ) )
                return;
        }

        public void PlayerAliveEvent() {

            this.onPlayerAlive.Raise();
        }

        public void PlayerShootedEvent() {

            this.onPlayerDamaged.Raise();
        }

        public void PlayerDeadEvent() {

            this.onPlayerDead.Raise();
        }




    }
}
