/*
 * Links an animated child to the nearest Weapon above it. On Start it registers its Animator with
 * that Weapon and optionally hands over its transform as the throwaway spawn point; afterwards it
 * forwards animation-event calls to the Weapon. With no Weapon ancestor, the component removes
 * itself.
 */
using UnityEngine;

public class AnimationDummy : MonoBehaviour
{
    private Weapon parentWeapon;

    public bool GivesThrowawaySpawnTransform = false;

    private void Start()
    {
        parentWeapon = GetParentWeapon();

        if (parentWeapon != null)
        {
            parentWeapon.RegisterAnimationController(gameObject.GetComponent<Animator>());

            if (GivesThrowawaySpawnTransform==true)
            {
                parentWeapon.throwAwaySpawnTransform = transform;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    /// <summary>
    /// The search starts at this object itself and returns null once the root is passed without
    /// finding a Weapon.
    /// </summary>
    private Weapon GetParentWeapon()
    {
        Transform currentTransform = transform;

        while(currentTransform.GetComponent<Weapon>() == null)
        {
            if (currentTransform.parent != null)
            {
                currentTransform = currentTransform.parent;                    
            }
            else
            {
                return null;
            }
        }
      
        return currentTransform.gameObject.GetComponent<Weapon>();        
    }

    public void SpawnThrowAway()
    {
        this.parentWeapon.SpawnThrowAway();
    }

    public void SpawnShell()
    {
        this.parentWeapon.SpawnShell();
    }

}
