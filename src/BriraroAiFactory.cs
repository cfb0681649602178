/*
 * Turns a placeholder object into a live enemy, either at Start or later through
 * BriraroAiManager's spawn queue. Spawn only enqueues the factory, and the manager's Update later
 * calls SpawnForReal one factory at a time. SpawnForReal instantiates Prefab at the factory's pose
 * and hands the new controller to the Initer's BriraroAiIniter.Apply. It then injects an optional
 * script subtree, notifies a listener, hangs configured items on named bones and may add glasses.
 * It ends by destroying the factory's own GameObject.
 */
using Assets.Scripts.Other;
using NodeCanvas.BehaviourTrees;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BriraroAiFactory : MonoBehaviour {
	public GameObject Prefab;
	public GameObject SpawnedGameObject;
  public GameObject Initer;
  public GameObject Script;
  public GameObject SpawnListener;
  public SculptureDisappearEffect Sculpture;
	
  public bool SpawnImmediately = true;

  [Serializable]
  public class AttachmentInfo {
    public string Bone;
    public GameObject Item;
		public float TimeToDetach;
    public Vector3 PositionOffset = Vector3.zero;
    public Vector3 RotationOffset = Vector3.zero;
  }
  public List<AttachmentInfo> Attachments = new List<AttachmentInfo>();

  void Start() {
    // Hides the placeholder's own mesh; this needs a Renderer on the factory object.
    gameObject.GetComponent<Renderer>().enabled = false;
    if (SpawnImmediately) {
      SpawnForReal();
    }
	}
	
	/// <summary>
	/// Defers the real spawn to the manager's queue, which gives one spawn per delayBetweenSpawns;
	/// the achievement enemy count rises as soon as the factory is queued.
	/// </summary>
	public void Spawn() {
    BriraroAiManager.CURRENT.AddFactoryToSpawnQueue(this);
    if (AchievementManager.Instance != null) {
      AchievementManager.Instance.LevelData.EnemiesOnLevel++;
    }
  }
	
	public void SpawnForReal() {
		if(Prefab != null) {
      if (Sculpture != null) {
        Sculpture.Play();
      }
      SpawnedGameObject = Instantiate(Prefab, transform.position, transform.rotation) as GameObject;
      BriraroAiController controller = SpawnedGameObject.GetComponent<BriraroAiController>();
      if (Initer != null) {
        Initer.GetComponent<BriraroAiIniter>().Apply(controller);
      }
      if (Script != null) {
        BehaviourTreeOwner owner = Script.GetComponent<BehaviourTreeOwner>();
        // A Script object whose tree is missing or has no nodes is skipped, so the controller
        // keeps its own behaviour.
        if (owner != null && owner.behaviour != null && owner.behaviour.allNodes.Count > 0) {
          controller.InjectSubTree("Script", Script);
        }
      }
      controller.transform.rotation = transform.rotation;
      if(SpawnListener != null) {
        // The interface is looked up with typeof, since the generic GetComponent is not used here
        // for ISpawnListener.
        ISpawnListener listener = (ISpawnListener)SpawnListener.gameObject.GetComponent(typeof(ISpawnListener));
        if(listener != null) {
          listener.OnEnemySpawned(SpawnedGameObject);
        }
      }
		}

    for (int i = 0; i < Attachments.Count; i++) {
      AttachmentInfo attachment = Attachments[i];
      // Entries whose Item has no GunPickup, or with no Bone name, are skipped without a message.
      if (attachment != null && attachment.Bone != null && attachment.Item != null && attachment.Item.GetComponent<GunPickup>() != null) {
        GameObject bone = SpawnedGameObject.GetFirstChildByNameRecursive(attachment.Bone);
        if (bone != null) {
          GameObject attachedItem = Instantiate(attachment.Item);
          GunPickup pickup = attachedItem.GetComponent<GunPickup>();
					pickup.AttachToEnemy(bone.transform, bone.transform.position, bone.transform.rotation, attachment.TimeToDetach, false);
          // Offsets are written after AttachToEnemy, so they replace whatever local pose that call
          // leaves.
          attachedItem.transform.localPosition = attachment.PositionOffset;
          attachedItem.transform.localRotation = Quaternion.Euler(attachment.RotationOffset);
        }
      }
    }

    // In PrototypeVision mode each spawned enemy gets the manager's GlassesPrefab on its "Head"
    // child, at a fixed offset and a 270 degree roll.
    if(GameplayModifiers.CURRENT.PrototypeVision) {
      GameObject glasses = Instantiate(BriraroAiManager.CURRENT.GlassesPrefab);
      GunPickup pickup = glasses.GetComponent<GunPickup>();
      pickup.AttachToEnemy(SpawnedGameObject.GetFirstChildByNameRecursive("Head").transform, new Vector3(-0.08f, 0.034f, 0.095f), Quaternion.Euler(0, 0, 270f), 0f, true);
      pickup.ResetLocalPosition = false;
    }

    Destroy(gameObject);
	}
}
