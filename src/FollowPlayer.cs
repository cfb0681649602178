using UnityEngine;

public class FollowPlayer : MonoBehaviour
{
    public GameObject Player;

    // Use this for initialization
    void Start()
    {
        // Replaces any inspector value with the current player.
        Player = PlayerActions.CURRENT.gameObject;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Player.transform.position;
        // Keeps this object 0.3 units below the player's pivot.
        pos.y -= 0.3f;
        transform.position = pos;
    }
}
