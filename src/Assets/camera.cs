/*
 * Moves the camera to the player's x and y each frame, 10 units back on z, while cammode is
 * "onplayer".
 */
using UnityEngine;

public class camera : MonoBehaviour
{
    public GameObject player;
    string cammode = "onplayer";
    // Update is called once per frame
    void Update()
    {
        if (cammode == "onplayer")
        {
            gameObject.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z - 10);
        }
    }
}
