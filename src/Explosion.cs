/*
 * Runs a short-lived explosion: each frame it scales up linearly, advances a shader phase, gathers
 * colliders within half its radius and shreds them, then destroys itself after timeToTarget.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{

    Collider[] objectsAffected;

    public float targetRadius = 5f;
    public float timeToTarget = .5f;
    public float fadeStartTime = 4f;
    public float startTime;
    public float quadTTL;

    float scale;
    float currentTime;
    float currentRadius;
    float refreshAffectedObjectsDelay;
    bool fading;

    void Start()
    {
        // Overrides the Inspector value; _Phase reaches 1 after 0.1 s.
        quadTTL = .1f;
        startTime = Time.time;
    }

    void Update()
    {
        currentTime += Time.deltaTime;

        GetComponent<Renderer>().material.SetFloat("_Phase", (Time.time - startTime) / quadTTL);

        // With the defaults, at 0.25 s the radius is 5 * 0.25 / 0.5 = 2.5.
        currentRadius = targetRadius * (currentTime / timeToTarget);
        transform.localScale = new Vector3(currentRadius, currentRadius, currentRadius);

        //DESTROY
        if (currentTime > timeToTarget)
        {
            // Destroy is deferred, so this Update still finishes.
            Destroy(gameObject);
        }

        refreshAffectedObjectsDelay -= Time.deltaTime;

        // The delay starts at zero and only decreases, so the query runs every frame, keeping
        // objectsAffected non-null below.
        if (refreshAffectedObjectsDelay < 0)
        {
            objectsAffected = Physics.OverlapSphere(transform.position, currentRadius / 2f);
        }
        
        // Forces repeat each frame while objects stay inside.
        for (int i = 0; i < objectsAffected.Length; i++)
        {
            Shred(objectsAffected[i]);
        }
        
    }

    void Shred(Collider col)
    {
        
        float ExplosionForce = 190f;

        if (col.gameObject.GetComponent<Rigidbody>())
        {
            Rigidbody rb = col.gameObject.GetComponent<Rigidbody>();
            // Force scales inversely with mass: a 2 kg body gets 95.
            rb.AddExplosionForce(ExplosionForce / rb.mass, transform.position, currentRadius, 1.05f, ForceMode.Force);
        }
        GameObject colGO = col.gameObject;


        BreakGlass gl = colGO.GetComponent<BreakGlass>();
        if (gl != null)
        {
            gl.ExplosionBreak(transform.position, 1f);
        }
        GunPickup g = colGO.GetComponent<GunPickup>();
        if (g != null)
        {
            g.Shatter();
        }

        BriraroAiBodyPart pejbody = colGO.GetComponent<BriraroAiBodyPart>();
        // The IsDead check makes kill and shatter happen once per body.
        if (pejbody != null && !pejbody.GetBody().controller.IsDead)
        {
            pejbody.GetBody().Kill(null, null);
            BodyMeshCutter bmc = pejbody.GetBody().GetComponent<BodyMeshCutter>();
            if (bmc != null)
            {
                foreach (var mesh in bmc.bodyPartMeshCutters)
                {
                    // Each part mesh shatters off with 50% chance.
                    if (Random.value < .5f)
                    {
                        var list = mesh.RemoveBodyPart(BodyPartMeshCutter.CutMode.Shatter, true, true, 0f);
                    }
                }
            }
        }
    }
}
