/*
 * Lists the four interaction kinds, with talk as the default value zero.
 */
using UnityEngine;

public enum InteractionTypes
{
    talk, miniGame, stereotypeTalk, item
}
