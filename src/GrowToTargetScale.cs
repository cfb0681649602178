/*
 * Poolable effect that scales its object uniformly from startScale to targetScale over duration,
 * holds for wait seconds, then scales back over the same time. It then returns its parent to the
 * pool. OnPoolExit restarts the cycle, and IsReady is true once it has finished.
 */
using UnityEngine;

public class GrowToTargetScale : MonoBehaviour, IPoolable
{
    public void Restart()
    {
        this.running = true;
        this.shrinking = false;
        this.currentTime = 0f;
        // Restart resets wait to 2 seconds regardless of the value set on the field.
        this.wait = 2f;
        this.UpdateScale();
    }

    private void Update()
    {
        if (this.running)
        {
            if (!this.shrinking)
            {
                this.currentTime += Time.deltaTime;
                if (this.currentTime > this.duration)
                {
                    this.currentTime = this.duration;
                    this.shrinking = true;
                }
                this.UpdateScale();
            }
            else
            {
                this.wait -= Time.deltaTime;
                if (this.wait > 0f)
                {
                    return;
                }
                // The shrink runs the timer backwards, so it mirrors the growth and also lasts
                // duration seconds.
                this.currentTime -= Time.deltaTime;
                if (this.currentTime < 0f)
                {
                    this.currentTime = 0f;
                    // The parent object is pooled, not this one.
                    PoolerScript.Instance.PoolObject(base.transform.parent.gameObject);
                    this.running = false;
                }
                this.UpdateScale();
            }
        }
    }

    private void UpdateScale()
    {
        // Linear interpolation: with startScale 0, targetScale 0.1 and duration 1, half a second
        // gives scale 0.05.
        base.transform.localScale = Vector3.one * (this.startScale + (this.targetScale - this.startScale) * (this.currentTime / this.duration));
    }

    public void OnPoolEnter()
    {
    }

    public void OnPoolExit()
    {
        this.Restart();
    }

    public bool IsReady()
    {
        return !this.running;
    }

    public float startScale;

    public float targetScale = 0.1f;

    public float duration = 1f;

    public float wait = 2f;

    private float currentTime;

    private bool shrinking;

    private bool running = true;
}
