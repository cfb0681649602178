/*
 * A hit volume for a MeleeWeapon. Setup copies the range, width, height and angle from the weapon
 * into the box collider. Any collision or trigger contact is passed to the weapon's
 * AttackGameObject. The component removes itself on its second Update, so it only reports contacts
 * from about one frame.
 */
using System;
using UnityEngine;

public class AttackingPlane : MonoBehaviour
{

    public MeleeWeapon weapon;
    private bool attackedOnce = false;
    private Boolean firstFrame = true;

    void Update()
    {
        if (!firstFrame)
        {
            Destroy(this);
        }
        firstFrame = false;
    }

    void OnCollisionEnter(Collision col)
    {
        Debug.Log("collision enter");
        if (!attackedOnce && weapon != null)
        {
            Debug.Log("collision enter 2");
            // Ignoring this collider pair stops the same collider from reporting repeated
            // contacts.
            Physics.IgnoreCollision(GetComponent<Collider>(), col.collider);
            weapon.AttackGameObject(col.gameObject, col.contacts[0].point, gameObject);

        }

    }

    void OnTriggerEnter(Collider col)
    {
        if (!attackedOnce && weapon != null)
        {
            weapon.AttackGameObject(col.gameObject, gameObject.transform.position, gameObject);
        }
    }

    void OnTriggerStay(Collider col)
    {


    }


    void OnTriggerExit(Collider col)
    {

    }

    public void Setup(MeleeWeapon w)
    {
        weapon = w;
        Configure(w.attackingPlaneRange, w.attackingPlaneWidth, w.attackingPlaneHeight, w.attackingPlaneAngle);
    }

    void Configure(float range, float width, float height, float angle)
    {
        BoxCollider bc = GetComponent<Collider>() as BoxCollider;
        Vector3 temp = Vector3.zero;
        Vector3 temp2 = Vector3.zero;

        // The box reaches forward from the origin: range 2 gives a depth of 2 centred at z = 1.
        temp.z = range;
        temp2.z = range / 2;


        temp.x = width;
        temp.y = height;

        bc.size = temp;
        bc.center = temp2;

        transform.rotation = transform.rotation * Quaternion.Euler(0, 0, angle);
    }
}
