/*
 * Builds the held version of a picked-up ThrowableItem and throws it back out. Pickup keeps the
 * ground object as groundObject and throwawayModel. It then builds a copy named Container under
 * this weapon: no shadows, one shared material, no GunPickup or collider, kinematic, on the Weapon
 * layer, placed by the item's container offsets, with throw-spin settings copied and recorders
 * restarted. Attack throws once the weapon is ready, and GetThrowawayGameObject returns the
 * reactivated ground object as the thrown object.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class ThrowableItemWeapon : Weapon
{

    [Header("ThrowableItemWeapon")]
    public GameObject groundObject;
    public Material fovIndependentMaterial;
    private Material[] tempMaterials;
    protected bool startRecordingOnPickup = true;


    protected override void Awake()
    {
        base.Awake();
        // Assigned after base.Awake, so this value is the one that stays.
        throwAwaySpawnDistance = 0.075f;
    }

    public override void Attack(Ray ray, LayerMask mask)
    {
        if (isWeaponReady())
        {
            Throw();
            AnalProbe.ActionListBuilder.Append("t");
            AudioManager.Instance.PlayClip(SFXAttack);
        }
    }

    public override GameObject GetThrowawayGameObject()
    {
        groundObject.SetActive(true);
        ThrowableItem throwable = groundObject.GetComponent<ThrowableItem>();
        if (throwable != null)
        {
            // Keeps ThrowableItem's OnWeaponPickupAnimationComplete from deactivating the object
            // once it is back in the world.
            throwable.SkipOnWeaponPickupAnimationComplete = true;
        }
        LanridorThis[] recorders = groundObject.GetComponentsInChildren<LanridorThis>();
        for (int i = 0; i < recorders.Length; i++)
            recorders[i].StartRecording();
        return groundObject;
    }

    public override void Pickup(GunPickup pickup, bool silent = false)
    {
        base.Pickup(pickup, silent);
        // An item on the DeadEnemies layer is detached from its enemy first.
        if (pickup.gameObject.layer == LayerMask.NameToLayer("DeadEnemies"))
        {
            pickup.DetachFromEnemy();
        }

        Crosshair2D.Instance.SetCrosshairType(CrosshairType.Gun);
        groundObject = pickup.gameObject;

        throwawayModel = groundObject;

        MaterialDefinitions.Instance.IgnoreNoMaterialDefinitionError = true;
        var container = (GameObject)UnityEngine.Object.Instantiate(groundObject);
        MaterialDefinitions.Instance.IgnoreNoMaterialDefinitionError = false;

        foreach (var rend in container.GetComponentsInChildren<Renderer>())
        {
            rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
            var materials = rend.sharedMaterials;
            for (int i = 0; i < rend.sharedMaterials.Length; i++)
            {
                // Every slot gets the material of MaterialDefinitions entry 3.
                materials[i] = MaterialDefinitions.Instance.Definitions[3].Material;
            }

            // sharedMaterials returns a copy of the array, so the edited array must be assigned
            // back.
            rend.sharedMaterials = materials;
            var wrapper = rend.GetComponent<RendererWrapper>();
            if (wrapper != null)
                wrapper.Destroy();
        }

        // Expects pickup to be a ThrowableItem, whose container offsets and throw settings are
        // read below.
        ThrowableItem tItem = pickup as ThrowableItem;

        container.transform.parent = this.transform;
        container.transform.localPosition = tItem.weaponContainerPosition;
        container.transform.localRotation = Quaternion.Euler(tItem.weaponContainerRotationEuler);
        container.name = "Container";

        Rigidbody rb = container.GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = true;
        }
        // StripToUseAsAWeapon runs while the GunPickup is still attached. Destroy then removes it,
        // and the first Collider, at the end of the frame.
        container.gameObject.GetComponent<GunPickup>().StripToUseAsAWeapon();
        Destroy(container.gameObject.GetComponent<GunPickup>());
        Destroy(container.gameObject.GetComponent<Collider>());
        container.layer = LayerMask.NameToLayer("Weapon");

        UseCustomAngularVelocity = tItem.UseCustomAngularVelocity;
        CustomAngularVelocity = tItem.CustomAngularVelocity;

        UseCustomThrowRotation = tItem.UseCustomThrowRotation;
        CustomThrowRotationAxis = tItem.CustomThrowRotationAxis;

        container.SetActive(true);
        SetupContainer();
        if (startRecordingOnPickup)
        {
            // The copy's recorders are cleared and switched to Weapon mode before recording starts
            // again.
            LanridorThis[] recorders = container.GetComponentsInChildren<LanridorThis>();
            for (int i = 0; i < recorders.Length; i++)
            {
                recorders[i].Clear();
                recorders[i].mode = LanridorThis.PiotringMode.Weapon;
                recorders[i].StartRecording();
            }
        }
    }

    protected override void LaunchDrawingAnimation(Vector3 finalPosition, Quaternion finalRotation)
    {
        if (weaponDrawTweener != null)
            weaponDrawTweener.Kill();
        var mainCameraTransform = CameraManager.Instance.StandardCameraTransform;
        // Starts 0.7 left, 0.2 down and 0.65 ahead in camera space, turned by (-10,-30,-30)
        // degrees. It then eases to the final local pose over pickupDuration, and EaseOutBack
        // overshoots slightly before settling.
        transform.position = mainCameraTransform.position + mainCameraTransform.rotation * new Vector3(-0.7f, -0.2f, 0.65f);
        transform.rotation = mainCameraTransform.transform.rotation * Quaternion.Euler(-10, -30, -30);
        Holoville.HOTween.HOTween.To(transform, pickupDuration,
            new Holoville.HOTween.TweenParms()
                .Prop("localPosition", finalPosition)
                .Prop("localRotation", finalRotation)
                .Ease(Holoville.HOTween.EaseType.EaseOutBack)
                .UpdateType(Holoville.HOTween.UpdateType.Update)
                .AutoKill(true)
                .OnStart(OnWeaponDrawStart)
                .OnUpdate(OnWeaponDrawUpdate));
        weaponDrawTimescale = 1f;
        gameObject.SetActive(false);
    }
}
