/*
 * Base shatter receiver; its handler does nothing unless a subclass overrides it.
 */
using UnityEngine;

public class GlassShatterEventReceiver : MonoBehaviour
{
	public virtual void receiveGlassShatterEvent()
	{
    }

    void Start()
    {   
    }

    void Update()
    {
    }
}
