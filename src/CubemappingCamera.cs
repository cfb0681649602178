/*
 * Holds a cubemap reference and a list of objects that hideHidable and showHidable switch off and
 * on together, also running in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CubemappingCamera : MonoBehaviour
{
    public void hideHidable()
    {
        foreach (GameObject gameObject in this.hidables)
        {
            gameObject.SetActive(false);
        }
    }

    public void showHidable()
    {
        foreach (GameObject gameObject in this.hidables)
        {
            gameObject.SetActive(true);
        }
    }

    public Cubemap cube;

    public GameObject[] hidables;
}
