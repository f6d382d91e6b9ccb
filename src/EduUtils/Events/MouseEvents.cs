/*
 * Turns mouse input into events for single objects. One processor is made the first time any
 * receiver wakes. Each frame it tests the mouse point against 2D colliders and picks the topmost
 * collider whose object has a receiver. It then calls Dispatch on every receiver on that object,
 * and each receiver raises its own event with the GameObject or a component of type T. The
 * processor remembers the object under the mouse and the object pressed, so a click means the
 * button was released over the object where the press began.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public enum MouseEventType { CLICK, MOUSE_DOWN, MOUSE_UP, PRESS, FIRST_DOWN, OVER, ENTER, EXIT }

    /// <summary>
    /// A component that receives the events MouseEventProccessor finds for its object.
    /// </summary>
    public abstract class MouseEventReceiver : MonoBehaviour
    {
        protected void Awake()
        {
            // The processor must exist once any mouse system does.
            _ = MouseEventProccessor.Instance;
        }

        public abstract void Dispatch(MouseEventType type);
    }

    public class MouseEventSystem : MouseEventReceiver
    {
        public event UnityAction<GameObject, MouseEventType> MouseEvent;

        public override void Dispatch(MouseEventType type)
        {
            MouseEvent?.Invoke(gameObject, type);
        }
    }

    public class GenericMouseEvent<T> : MouseEventReceiver
    {
        public event UnityAction<T, MouseEventType> MouseEvent;

        public override void Dispatch(MouseEventType type)
        {
            MouseEvent?.Invoke(GetComponent<T>(), type);
        }
    }

    public class SequenceMouseEvent : GenericMouseEvent<EduUtils.Visual.ObjectSequence>
    {
    }

    /// <summary>
    /// Each frame finds the topmost object with a mouse system under the mouse and sends it the events.
    /// </summary>
    public class MouseEventProccessor : MonoBehaviour
    {
        static MouseEventProccessor instance;

        public static MouseEventProccessor Instance
        {
            get
            {
                // A destroyed instance (scene reset) counts as null and is made again.
                if (instance == null)
                    instance = new GameObject("MouseEventProccessor").AddComponent<MouseEventProccessor>();
                return instance;
            }
        }

        /// <summary>
        /// When this is false, Update does nothing, and the hover and press state is not updated
        /// either.
        /// </summary>
        public bool captureEvents = true;
        /// <summary>
        /// When this is true, ENTER and OVER are sent once as the mouse moves onto an object, not
        /// every frame.
        /// </summary>
        public bool captureMouseMouveEvents = false;

        GameObject _over;
        GameObject _down;

        void Update()
        {
            if (!captureEvents)
                return;

            GameObject hit = FindTopmost();

            if (captureMouseMouveEvents && hit != _over)
            {
                if (_over != null)
                    Send(_over, MouseEventType.EXIT);
                if (hit != null)
                {
                    Send(hit, MouseEventType.ENTER);
                    Send(hit, MouseEventType.OVER);
                }
            }
            // _over is updated even when move events are off, so turning them on later does not
            // send an EXIT for an old object.
            _over = hit;

            if (Input.GetMouseButtonDown(0))
            {
                // The pressed object is stored even when it is null. A press on empty space
                // followed by a release over an object therefore gives no CLICK.
                _down = hit;
                if (hit != null)
                {
                    Send(hit, MouseEventType.FIRST_DOWN);
                    Send(hit, MouseEventType.MOUSE_DOWN);
                    Send(hit, MouseEventType.PRESS);
                }
            }

            if (Input.GetMouseButtonUp(0))
            {
                if (hit != null)
                {
                    // MOUSE_UP goes to the object under the mouse at release, which may not be the
                    // object that was pressed.
                    Send(hit, MouseEventType.MOUSE_UP);
                    if (hit == _down)
                        Send(hit, MouseEventType.CLICK);
                }
                _down = null;
            }
        }

        static void Send(GameObject target, MouseEventType type)
        {
            foreach (MouseEventReceiver receiver in target.GetComponents<MouseEventReceiver>())
                receiver.Dispatch(type);
        }

        // Topmost: the number ending the sorting layer name, then sortingOrder; no SpriteRenderer is lowest.
        static GameObject FindTopmost()
        {
            // Camera.main must exist for this to work.
            Vector3 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GameObject top = null;
            int topLayer = 0, topOrder = 0;

            foreach (Collider2D c in Physics2D.OverlapPointAll(point))
            {
                // Colliders without a receiver are skipped, so they never block receivers beneath
                // them.
                if (c.GetComponent<MouseEventReceiver>() == null)
                    continue;

                SpriteRenderer sr = c.GetComponent<SpriteRenderer>();
                // The layer number is compared first. For example, "Layer10" with order 0 beats
                // "Layer2" with order 5.
                int layer = sr == null ? int.MinValue : LayerNumber(sr.sortingLayerName);
                int order = sr == null ? int.MinValue : sr.sortingOrder;

                // The first candidate is always taken. On a tie, the one found earlier is kept.
                if (top == null || layer > topLayer || (layer == topLayer && order > topOrder))
                {
                    top = c.gameObject;
                    topLayer = layer;
                    topOrder = order;
                }
            }
            return top;
        }

        static int LayerNumber(string layerName)
        {
            int i = layerName.Length;
            while (i > 0 && char.IsDigit(layerName[i - 1]))
                i--;
            // "Front12" gives 12, and a name with no trailing digits, such as "Default", gives 0,
            // the same as "Layer0".
            return i < layerName.Length ? int.Parse(layerName.Substring(i)) : 0;
        }
    }
}
