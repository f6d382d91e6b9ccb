/*
 * Passes on Unity's 2D trigger-enter callback as an event that carries this component and the
 * other collider.
 */
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Events
{
    public class ColliderEventSystem : MonoBehaviour
    {
        public event UnityAction<ColliderEventSystem, Collider2D> TriggerEntered;

        void OnTriggerEnter2D(Collider2D other)
        {
            TriggerEntered?.Invoke(this, other);
        }
    }
}
