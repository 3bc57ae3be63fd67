/*
 * Marks a virus sign object; virus view shows only the signs flagged detectable.
 */
using UnityEngine;

public class VirusSign : MonoBehaviour
{
    public bool detectable = true;
}
