/*
 * A Talk that also carries a duration value.
 */
using UnityEngine;

public class TheaterTalk : Talk
{
    public float duration;
}
