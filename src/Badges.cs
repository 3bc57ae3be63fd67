/*
 * Lists five badge values, none first as the default and expert last.
 */
using UnityEngine;

public enum Badges
{
    none, encouraging, informed, seasoned, expert
}
