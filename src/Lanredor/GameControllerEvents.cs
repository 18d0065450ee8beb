/*
 * Turns each left mouse release into a hidden-object check. The release is raycast into the 2D
 * scene, and a hit whose name contains "Object_" raises the OnHiddenObjectFound GameEvent, so
 * every registered listener responds. At startup three random entries of allHiddenObjects get
 * their Collider2D enabled, which makes them hittable, because the raycast only reports enabled
 * colliders.
 */
using System;
using UnityEngine;

namespace Lanredor {
    public class GameControllerEvents : MonoBehaviour {

        [SerializeField]
        GameEvent OnHiddenObjectFound = null;

        [SerializeField]
        GameObject[] allHiddenObjects = null;

        Transform result;

        private void OnValidate() {

            if ( String.IsNullOrEmpty( this.gameObject.scene.name ) )
                return;

            if ( allHiddenObjects.Length <= 0 )
                return;

            foreach (GameObject objectEvents in allHiddenObjects) {
            }
        }

        void Start() {

            // 1. USLOV: MEMORIJA 2 ODELJKA

            // Draws until three different entries are picked: a draw whose collider is already
            // enabled is drawn again, so exactly three colliders get enabled.
            for (int i = 0; i < 3; ++i) {

                int RandomIndexObjekta = UnityEngine.Random.Range( 0, allHiddenObjects.Length );

                if ( allHiddenObjects[RandomIndexObjekta].GetComponent<Collider2D>().enabled ) {
                    --i;
                    continue;
                }

                else {

                    allHiddenObjects[RandomIndexObjekta]
                        .GetComponent<Collider2D>().enabled = true;


                }
                }
            }

        void Update() {

            if ( Input.GetMouseButtonUp( 0 ) ) {

                this.FindObject();

            }

        }


        void FindObject() {

            // The field keeps the latest hit Transform, or null when the click hit nothing.
            result = RaycastFunct2D( Input.mousePosition );

            // 1 USLOV: MEMORIJA 2 ODELJKA - USLOV: MEMORIJA 1 ODELJAK
            if ( result != null && result.name.Contains( "Object_" ) ) {

                Debug.Log( "Pronadjen: " + result.name, result.gameObject );

                OnHiddenObjectFound.Raise();
            }


        }

        private static Transform RaycastFunct2D( Vector3 screenPosition ) {

            // Vector2.zero as the direction turns the raycast into a point test for the collider
            // under the cursor.
            Vector2 worldPoint = Camera.main.ScreenToWorldPoint( screenPosition );

            RaycastHit2D hit = Physics2D.Raycast( worldPoint, Vector2.zero );

            return hit.collider != null ? hit.transform : null;

        }

    }
}
