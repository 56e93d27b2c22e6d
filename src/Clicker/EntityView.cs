using UnityEngine;

namespace Clicker {
    /// <summary>
    /// Base of what the pointer can touch on the field; GameManager hands presses and releases in
    /// through _OnMouseDown and _OnMouseUp.
    /// </summary>
    public class EntityView : MonoBehaviour {
        protected Transform t;

        protected virtual void Awake() {
            t = transform;
        }

        protected virtual void Update() {
        }

        protected virtual void mouseDown(int touchId) {
        }

        protected virtual void mouseUp(int touchId) {
        }

        public void _OnMouseDown(int touchId) {
            mouseDown(touchId);
        }

        public void _OnMouseUp(int touchId) {
            mouseUp(touchId);
        }
    }
}
