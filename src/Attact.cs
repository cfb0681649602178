/*
 * Empty MonoBehaviour; its Start and Update hooks do nothing.
 */
using UnityEngine;

public class Attact : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
