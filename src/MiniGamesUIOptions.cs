/*
 * Lists the five mini-game UI option values, with none as the default.
 */
using UnityEngine;

public enum MiniGamesUIOptions
{
    none, noCancel, noValidate, validate, cancel
}
