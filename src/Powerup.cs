/*
 * Base for timed effects. Start calls OnPowerupStart, and Update counts duration down in scaled or
 * unscaled time. Once it drops below zero, Update calls OnPowerupEnd and destroys the whole
 * GameObject.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{
    public bool useUnscaledTime;
    public float duration = 2f;

    void Start()
    {
        OnPowerupStart();
    }

    void Update()
    {
        // Unscaled time keeps the powerup's length fixed during slow motion; with scaled time, a
        // 0.15 scale stretches 2 s to about 13 s.
        if(useUnscaledTime)
        {
		    duration -= Time.unscaledDeltaTime;
        }
        else
        {
		    duration -= Time.deltaTime;
        }

		if(duration < 0){
			OnPowerupEnd() ;
			Destroy(gameObject) ;
		}

    }

    void OnDestroy()
    {
    }

    protected virtual void OnPowerupStart(){}
    protected virtual void OnPowerupEnd(){}
}
