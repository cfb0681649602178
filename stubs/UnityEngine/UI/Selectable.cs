// Stand-in for the Unity engine: UI controls (Selectable, Button, Toggle) keep their state; a submitted button clicks.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; set; } = new UnityEvent();

        // The event system's submit: an active, interactable button calls its click's listeners.
        internal void OnSubmit()
        {
            if (IsActive() && interactable)
                onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }
}
