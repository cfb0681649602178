// Stand-in for the Unity engine: the UI event system, which keeps the selected object and submits it on the submit
// keys (Return, keypad Enter), as its standalone input module does; no pointer or navigation events are sent.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public class EventSystem : UIBehaviour
    {
        public GameObject firstSelectedGameObject { get; set; }
        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }

        void Update()
        {
            if (currentSelectedGameObject != null && (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)))
                currentSelectedGameObject.GetComponent<UI.Button>()?.OnSubmit();
        }
    }
}
