/*
 * Root component of a pooled object. It forwards pool enter and exit notifications to the other
 * IPoolable components listed in PoolableComponents, and starts recording on its LanridorThisArray
 * entries. The list is copied into an array by FillIPoolableArray in Awake, so later list changes
 * are not seen until that runs again.
 */
using UnityEngine;
using System.Collections.Generic;

public class PoolableObject : MonoBehaviour, IPoolable {

    [ShowInDebug]
    public LanridorThis[] LanridorThisArray;

    protected IPoolable[] poolableComponents;

    [ShowInDebug]
    public List<Component> PoolableComponents = new List<Component>();

    [ShowInDebug]
    public int ID = -1;

    public void Awake(){

        FillIPoolableArray();
    }

    public void OnPoolEnter()
    {
        for (int i = 0; i < poolableComponents.Length; i++)
        {
            poolableComponents[i].OnPoolEnter();
        }
    }

    public void OnPoolExit()
    {
        for (int i = 0; i < poolableComponents.Length; i++)
        {
            poolableComponents[i].OnPoolExit();
        }
    }
    
    /// <summary>
    /// Leaves this component out, since forwarding to itself would recurse without end.
    /// </summary>
    protected void AddComponents(Component[] components)
    {
        for(int i=0; i<components.Length; i++)
        {
            Component comp = components[i];
            if (comp is IPoolable && comp != this)
            {
                PoolableComponents.Add(comp);
            }
        }
    }

    public void StartRecording()
    {
        for (int i = 0; i < LanridorThisArray.Length; i++)
        {          
            LanridorThisArray[i].StartRecording();
        }
    }

    protected void FillIPoolableArray()
    {
        poolableComponents = new IPoolable[PoolableComponents.Count];
        for (int i = 0; i < PoolableComponents.Count; i++)
        {
            poolableComponents[i] = PoolableComponents[i] as IPoolable;
        }
    }

    /// <summary>
    /// An inactive object counts as free; PoolEnter deactivates objects.
    /// </summary>
    public bool IsReady()
    {
        return !gameObject.activeSelf;
    }
}
