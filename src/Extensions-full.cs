/*
 * Unrelated Unity components and helpers share this file: an enemy head that breaks into physics
 * pieces, 3D-anchored text placed on the ASCII GUI grid, editor/play-mode activation toggles, an
 * animator that freezes its ragdoll when finished, immediate-mode GUI text and a frame counter, a
 * self-removing empty container, and a flow-control task. That task keeps state in timeOut and
 * afterMoveCooldown across repeated per-tick calls and returns Running until the player has held
 * still long enough. CyberText3D keeps a static list of instances.
 */
using Assets.Scripts.Utilities;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Swaps a head for a prebuilt shattered hierarchy whose children are launched as separate
/// rigidbodies. While Head is assigned, the original cut-mesh renderer is hidden every frame.
/// </summary>
public class CustomEnemyHead : MonoBehaviour
{
    public RendererWrapper Renderer;
    public Collider Collider;
    public Material InteriorMaterial;
    public GameObject ShatteredInstance;
    public BriraroAiBodyPart Head;
    public float ExplosionForce = 5f;
    public float Mass = 5f;

    /// <summary>
    /// Returns the launched pieces so callers can track them. Expects ShatteredInstance to have at
    /// least one child, and each child to carry a Rigidbody.
    /// </summary>
    public List<GameObject> Shatter()
    {
        var gameObjects = new List<GameObject>();
        Renderer.enabled = false;
        Collider.enabled = false;
        ShatteredInstance.SetActive(true);
        // Detaching keeps the pieces in world space even if the head's hierarchy moves or is
        // destroyed.
        ShatteredInstance.transform.SetParent(null);
        var position = Vector3.zero;
        for (int i = 0; i < ShatteredInstance.transform.childCount; i++)
        {
            var piece = ShatteredInstance.transform.GetChild(i).gameObject;
            gameObjects.Add(piece);
            position += piece.transform.position;
        }
        // Centroid of the pieces: pieces at x=0 and x=2 give x=1, and each piece is pushed away
        // from it.
        position /= gameObjects.Count;
        foreach (var item in gameObjects)
        {
            // Direction is outward plus half a unit up, renormalized. Outward (1,0,0) becomes
            // about (0.894,0.447,0), then is scaled by ExplosionForce times 2 to 4, e.g. 5 × 3 =
            // 15.
            Vector3 explosionForceApplied = (item.transform.position - position);
            explosionForceApplied.Normalize();
            explosionForceApplied += Vector3.up * 0.5f;
            explosionForceApplied.Normalize();
            explosionForceApplied *= ExplosionForce * Random.Range(2f, 4f);
            Rigidbody rigidbody = item.GetComponent<Rigidbody>();
            rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
            rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
            // Total Mass is split evenly, so 5 across 4 pieces gives 1.25 each. Multiplying the
            // impulses below by that mass makes each piece's velocity change equal
            // explosionForceApplied, whatever the piece count.
            rigidbody.mass = Mass / gameObjects.Count;
            rigidbody.drag = 1f;
            rigidbody.AddTorque(Random.insideUnitSphere * 10f);
            rigidbody.AddForceAtPosition(explosionForceApplied * rigidbody.mass, item.transform.position, ForceMode.Impulse);
            rigidbody.AddRelativeTorque(explosionForceApplied * 2f * rigidbody.mass, ForceMode.Impulse);
            item.transform.SetParent(null);
            // Each piece gets an AnimHDRPhase flagged to destroy it when the animation ends, so
            // debris removes itself.
            var anim = AnimHDRPhase.AddAnimHDRPhaseComponent(item, 0f, 2f, 0.125f, null);
            anim.DestroyOnAnimEnd = true;
        }
        return gameObjects;
    }

    public void Update()
    {
        if(Head != null)
        {
            Head.BodyPartMeshCutter.RendererWrapper.enabled = false;
        }

    }

    /// <summary>
    /// Returns null when the collider has no parent, the parent has no CustomEnemyHead, or Head is
    /// unassigned.
    /// </summary>
    public static BriraroAiBodyPart GetBodyPartFromCustomHeadCollider(GameObject collider)
    {
        BriraroAiBodyPart result = null;
        if (collider != null && collider.transform.parent != null)
        {
            CustomEnemyHead customHead = collider.transform.parent.GetComponent<CustomEnemyHead>();
            if (customHead != null)
            {
                result = customHead.Head;
            }
        }
        return result;
    }


}

public class CyberText3D : MonoBehaviour
{
    /// <summary>
    /// Every instance adds itself here in Start.
    /// </summary>
    private static List<CyberText3D> allTexts = new List<CyberText3D>();
    public string Text;
    SHGUIguruchatwindow textView = null;
    private Renderer attachedRenderer;

    private bool wasVisible = false;
    private bool isVisible = false;

    private void Start()
    {
        allTexts.Add(this);
        attachedRenderer = GetComponent<Renderer>();
    }

    private void Update()
    {
        if (AppAsciiGame.Instance == null)
        {
            return;
        }

        // The view is created lazily on the first frame after AppAsciiGame exists, then reused.
        if (textView == null)
        {
            textView = new SHGUIguruchatwindow(null);
            textView.showInstructions = false;
            textView.SetAlign(SHAlign.Center);
            textView.SetContent(Text);
            textView.overrideFadeInSpeed = 0.5f;
            textView.overrideFadeOutSpeed = 0.1f;
            textView.DontKillOnFadeOut = true;
            textView.hidden = true;
            textView.DisregardParentsFadeSpeeds = true;
            AppAsciiGame.Instance.AddSubView(textView);
        }

        // Keeping last frame's state lets the code below detect visibility edges.
        wasVisible = isVisible;

        // Renderer.isVisible is true while any camera renders the object.
        if (attachedRenderer.isVisible == true)
        {
            isVisible = true;
            textView.hidden = false;

            Vector3 worldPos = CameraManager.Instance.CurrentCamera.WorldToScreenPoint(transform.position);
            // Pixel position is mapped to grid columns and centred on the message. For example, x
            // 960 of 1920 pixels on an 80-column grid gives 40, minus half of a 10-character
            // message, which is 35.
            textView.x = (int)((worldPos.x / CameraManager.Instance.CurrentCamera.pixelWidth) * SHGUI.current.resolutionX) - textView.message.Length / 2;
            // Rows are flipped because screen y grows upward. For example, y 270 of 1080 on 25
            // rows gives int 6, so row 19.
            textView.y = SHGUI.current.resolutionY - (int)(worldPos.y / CameraManager.Instance.CurrentCamera.pixelHeight * SHGUI.current.resolutionY);
        }
        else
        {
            textView.hidden = true;
            isVisible = false;
        }

        // Fades are only triggered on the frame visibility changes, not every frame.
        if(wasVisible == true && isVisible == false)
        {
            textView.fadingOut = true;
            textView.fadingIn = false;
        } else if(isVisible == true && wasVisible == false)
        {
            textView.fadingOut = false;
            textView.fadingIn = true;
            textView.PunchIn(0f);
        }

    }
}

/// <summary>
/// ExecuteInEditMode makes Update run while editing. The target is active in play mode, or in the
/// editor only while the boolean is set.
/// </summary>
[ExecuteInEditMode]
public class DeactivateInEditor : MonoBehaviour {
    public GameObject objectToDeactivate;
    public bool JestemQuarerixChceToWidziecCalyCzas;
    private bool pauseDeactivation = false;

    void Start () {
    }

    void Awake()
    {
    }

    void Update () {
        pauseDeactivation = JestemQuarerixChceToWidziecCalyCzas;
        if (objectToDeactivate != null)
        {
            objectToDeactivate.SetActive(Application.isPlaying || pauseDeactivation);
        }
    }
}

public class DeactivateInGame : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // In play mode the object disables itself; in the editor it stays active.
        gameObject.SetActive(!Application.isPlaying);
    }

    void Awake()
    {
        gameObject.SetActive(!Application.isPlaying);
    }

    // Update is called once per frame
    void Update () {
	
	}
}

public class DebugMelee : StateMachineBehaviour {

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
    }
}

public class DelayAnimationStart : MonoBehaviour {

	void Start () {
		
	}

	/// <summary>
	/// Waits until layer 0's current state finishes its first pass (normalizedTime ≥ 1). It then
	/// makes every child rigidbody kinematic so the last pose holds, and removes the Animator,
	/// which ends the check.
	/// </summary>
	void Update () {
        if (GetComponent<Animator>() != null)
        {
            if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                Rigidbody[] bodyParts = GetComponentsInChildren<Rigidbody>();
                foreach (var item in bodyParts)
                {
                    item.isKinematic = true;
                }
                Destroy(GetComponent<Animator>());
            }

        }
    }
}

public class TextWindow : IDrawMe
{
    public string text;
    public TextWindow(string output)
    {
        text = output;
    }

    public void Display(Rect boundingBox, int fontSize)
    {
        // Changes the skin's shared Label style, so later labels using it inherit these settings.
        // Must run inside an OnGUI call.
        GUIStyle labelStyle = GUI.skin.GetStyle("Label");
        labelStyle.fontSize = fontSize;
        labelStyle.alignment = TextAnchor.UpperLeft;
        labelStyle.wordWrap = false;
        GUI.Label(boundingBox, text, labelStyle);
    }
}

public class FrameCounter : MonoBehaviour {
    int frameCount = 0;
    public static int fontSize = 24;
    int safeZone;

    // Use this for initialization
    void Start () {
        // Margin is 5% of the screen width at start, e.g. 96 px at 1920, leaving a 104 px wide
        // box.
        safeZone = (int)(Screen.width * 0.05f);
    }
	
	// Update is called once per frame
	void Update () {
        frameCount++;
    }
    void OnGUI()
    {
        GUIStyle labelStyle = GUI.skin.GetStyle("Label");
        labelStyle.fontSize = fontSize;
        labelStyle.alignment = TextAnchor.LowerLeft;
        labelStyle.wordWrap = false;
        GUIStyle boxStyle = GUI.skin.GetStyle("Box");
        boxStyle.alignment = TextAnchor.UpperRight;
        float height = labelStyle.lineHeight + 16;
        // Box sits 200 px from the right edge and 100 px above the bottom.
        Rect boundingBox = new Rect(Screen.width - 200, Screen.height - 100, 200 - safeZone, height);
        GUI.Box(boundingBox, "frame", boxStyle);
        GUI.Label(boundingBox, frameCount.ToString());
    }
}

public class DestroyIfNoChilds : MonoBehaviour {

	// Update is called once per frame
	void Update () {
        // Checked every frame, so the object goes as soon as its last child is removed or
        // reparented.
        if(transform.childCount == 0)
        {
            Destroy(this.gameObject);
        }
	}
}

public class DogPrisonAFlowControl : MonoBehaviour
{
    /// <summary>
    /// -1 means not started. Once the countdown drops below zero, Success is returned before any
    /// further decrement, so it stays just under zero and never restarts.
    /// </summary>
    private float timeOut = -1f;

    private readonly List<string> standStillTexts = new List<string>
    { "stand;still",
        "no",
        "don't;move",
        "sit"
    };
    private float afterMoveCooldown = 0.2f;

    public void StopShooting()
    {
        var andrzej = BriraroAiManager.CURRENT.GetEnemy("Andrzej");
        andrzej.IsAware = false;
        andrzej.AlwaysAlert = false;
    }
    /// <summary>
    /// Meant to be polled each tick. The first call shows the opening text and starts the timer.
    /// Any player movement later restarts it, at most once per 1.2 s cooldown.
    /// </summary>
    public NodeCanvas.Status StayAWhileAndListen(float time)
    {
        if (timeOut < -0.5f)
        {
            TextManager.DisplayQuick(standStillTexts[0], 1.1f);
            PrepareCountDown();
            timeOut = time;
            afterMoveCooldown = 1.2f;
        }
        if (timeOut < 0f)
        {
            return NodeCanvas.Status.Success;
        }
        // Counts any movement, an attack press, or camera motion above 1.5 on either axis as
        // moving.
        if (PlayerActions.CURRENT.GetComponent<PlayerController>().LastFrameMovement.magnitude > 0f || PlayerActions.CURRENT.lastFrameAttackWasPressed || Mathf.Abs(CameraLook.lastFrameXmovement) > 1.5f || Mathf.Abs(CameraLook.lastFrameYmovement) > 1.5f)
        {
            if (afterMoveCooldown < 0f)
            {
                PrepareRandomStandStillText();
                PrepareCountDown();
                timeOut = time;
                afterMoveCooldown = 1.2f;
            }                
        }
        // Unscaled time keeps both timers running when timeScale is reduced.
        timeOut -= Time.unscaledDeltaTime;
        afterMoveCooldown -= Time.unscaledDeltaTime;
        return NodeCanvas.Status.Running;
    }

    private void PrepareRandomStandStillText()
    {
        // Cancelling every pending call also drops the previous countdown before the new text is
        // queued.
        DelayedInvokeMarshal.Instance.CancelAll();
        TextManager.THIS.Clear();
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick(standStillTexts[UnityEngine.Random.Range(0, standStillTexts.Count)], 1.1f), 0.01f, true);
    }

    private void PrepareCountDown()
    {
        // Numbers 5 down to 1 appear one per second from 3 s, and the display is cleared at 8 s.
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick("v>5", 0.4f), 3f, true);
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick("v>4", 0.4f), 4f, true);
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick("v>3", 0.4f), 5f, true);
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick("v>2", 0.4f), 6f, true);
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick("v>1", 0.4f), 7f, true);
        DelayedInvokeMarshal.Instance.Enqueue(() => TextManager.DisplayQuick(string.Empty, 0.4f), 8f, true);
    }
}
