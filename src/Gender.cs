/*
 * Lists two gender values; male is the default value zero.
 */
using UnityEngine;

public enum Gender
{
    male, female
}
