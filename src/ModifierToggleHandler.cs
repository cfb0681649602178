/*
 * Copies a UI Toggle's state into a gameplay modifier: on each change it stores isOn in
 * SaveManager under the reflected field's name and sets that field on GameplayModifiers.CURRENT,
 * doing nothing when no field is assigned.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public class ModifierToggleHandler : MonoBehaviour {
    public FieldInfo AssignedModifier;

    void Start () {

    }

    void Update () {

    }

    public void OnModifierToggled(bool isToggled) {
        if (AssignedModifier != null) {
            SaveManager.Instance.SaveData[AssignedModifier.Name] = GetComponent<Toggle>().isOn;
            AssignedModifier.SetValue(GameplayModifiers.CURRENT, GetComponent<Toggle>().isOn);
        }
    }
}
