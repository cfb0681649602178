/*
 * Awake finds the child named LevelFlowControlOrigins_1 under LevelFlowControls and activates it.
 * The search includes inactive children.
 */
using System.Linq;
using UnityEngine;

public class Origins1 : HackerControlBase
{
    void Awake()
    {
        GameObject flowControls = GameObject.Find("LevelFlowControls");

        Transform[] objects = flowControls.GetComponentsInChildren<Transform>(true);

        Transform flowControl = objects.FirstOrDefault(x => x.gameObject.name == "LevelFlowControlOrigins_1");


        if (flowControl != null)
        {
            flowControl.gameObject.SetActive(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
