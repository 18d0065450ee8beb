/*
 * Replays this object's legacy Animation component whenever ObjectFound is called. The component
 * is looked up once in Start, so ObjectFound must not run before Start.
 */
using UnityEngine;

namespace Lanredor {

    public class AnimationController : MonoBehaviour {

        Animation objectAnimation;

        private void OnValidate() {

            if (string.IsNullOrEmpty( this.gameObject.scene.name ) ) {
                return;

            }
        }

        void Start() {

            this.objectAnimation = GetComponent<Animation>();
        }

        public void ObjectFound() {

            Debug.Log( "Animation play" );

            this.objectAnimation.Play();

        }


    }
}
