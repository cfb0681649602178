/*
 * Turns the player's CameraLook transforms to face this object's position in Start and in its
 * first Updates, then destroys its own GameObject. LookAtMePlayer resets every CameraLook, gives
 * X-axis rigs yaw and Y-axis rigs pitch. The static variant does the same without wrapping the
 * pitch or writing rotationY. LookAtMeTweened instead eases the standard camera's world rotation
 * toward a point with HOTween, keeping one tween at a time.
 */
using UnityEngine;

using Holoville.HOTween ;

public class PlayerLookater : MonoBehaviour 
{
    #region Members

    static PlayerLookater Instance ;
    [ShowInDebug]
    public float rotationX = 0;
    [ShowInDebug]
    public float rotationY = 0;

    Transform standardCamera;

    int count = 0 ;

    public Tweener rotationTweener ;

    [ShowInDebug]
    public Quaternion cameraRotation ;

    #endregion Members

    #region API

    private PlayerLookater() { }

    public static PlayerLookater GetInstance()
    {
        // The object cast compares the reference itself, bypassing Unity's overloaded == that
        // reports destroyed objects as null.
        if ((object)Instance == null) Instance = new PlayerLookater() ;

        return Instance ;
    }

    // Use this for initialization
    void Start () 
	{
        LookAtMePlayer(transform.position);
	}
	
	// Update is called once per frame
	void Update () 
	{
        LookAtMePlayer(transform.position);

        // count reaches 2 on the third Update, so the look is applied in Start and in three
        // Updates before the GameObject is destroyed.
        if (count == 2)
        {
            Destroy(this.gameObject);
        }

        count++ ;
	}
    
    public void LookAtMePlayer(Vector3 pos)
    {
        GameObject player = GameObject.FindWithTag("Player") ;
        
        if (player == null)
            return ;

        CameraLook[] cl = player.GetComponentsInChildren<CameraLook>();

        // Every rig is reset first, so each LookAt below starts from a neutral pose instead of the
        // previous rotation.
        for (int i = 0; i < cl.Length; i++)
        {
            cl[i].transform.localRotation = Quaternion.identity;
        }

        for (int i=0;i<cl.Length;i++)
        {
            if (cl[i].axes == CameraLook.RotationAxes.X)
            {
                cl[i].transform.LookAt(pos);
                // Only the world yaw survives, stored as a local rotation.
                cl[i].transform.localRotation = Quaternion.Euler(0, cl[i].transform.rotation.eulerAngles.y, 0);
            }
        }

        for (int i = 0; i < cl.Length; i++)
        {
            if (cl[i].axes == CameraLook.RotationAxes.Y)
            {
                cl[i].transform.LookAt(pos);
                float xRotation = cl[i].transform.rotation.eulerAngles.x ;

                // eulerAngles.x runs from 0 to 360, so looking up 30 degrees reads 330. Above
                // maximumY it is shifted down by 360 to -30, and rotationY is then set to 30.
                if (xRotation > cl[i].maximumY)
                {
                    xRotation -= 360.0f ;
                }

                cl[i].transform.localRotation = Quaternion.Euler(xRotation, 0, 0);
                cl[i].rotationY = -xRotation ;
            }
        }
    }

    public void LookAtMeTweened(Vector3 pos, float time = 1.0f)
    {
        standardCamera = CameraManager.Instance.StandardCameraTransform;

        Vector3 cameraDir = pos - standardCamera.position;

        Quaternion endRotation = Quaternion.LookRotation(cameraDir);

        // Killing the old tween stops two tweens from fighting over the same rotation.
        if (rotationTweener != null) rotationTweener.Kill();

        rotationTweener = HOTween.To
            (
            standardCamera, time, new TweenParms()
                .Prop("rotation", endRotation)
                .UpdateType(UpdateType.Update)
                .Ease(EaseType.EaseInOutSine).UpdateType(UpdateType.Update)
            );
    }

    public void StopLooking()
    {
        if(rotationTweener!= null) rotationTweener.Kill();
    }

    public static void PlayerExclamationMarkLookOverThereExclamationMark(Vector3 pos)
    {
        GameObject player = GameObject.FindWithTag("Player");

        CameraLook[] cl = player.GetComponentsInChildren<CameraLook>();

        for (int i = 0; i < cl.Length; i++)
        {
            cl[i].transform.localRotation = Quaternion.identity;
        }

        for (int i = 0; i < cl.Length; i++)
        {
            if (cl[i].axes == CameraLook.RotationAxes.X)
            {
                cl[i].transform.LookAt(pos);
                cl[i].transform.localRotation = Quaternion.Euler(0, cl[i].transform.rotation.eulerAngles.y, 0);
            }
        }

        for (int i = 0; i < cl.Length; i++)
        {
            if (cl[i].axes == CameraLook.RotationAxes.Y)
            {
                cl[i].transform.LookAt(pos);
                // Unlike LookAtMePlayer, the pitch is used as eulerAngles reports it (0 to 360),
                // and rotationY is left unchanged.
                cl[i].transform.localRotation = Quaternion.Euler(cl[i].transform.rotation.eulerAngles.x, 0, 0);
            }
        }
    }
    #endregion API
}
