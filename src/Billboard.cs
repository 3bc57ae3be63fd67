/*
 * Each frame turns this object to face the object named playerAvatar, turning only about the
 * vertical axis, because the look target is the player's position brought down or up to this
 * object's own height.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    void Update()
    {
        Vector3 direction = GameObject.Find("playerAvatar").transform.position - transform.position;
        direction.x = direction.z = 0;
        transform.LookAt(GameObject.Find("playerAvatar").transform.position - direction);
    }
}
