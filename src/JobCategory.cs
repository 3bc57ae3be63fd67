/*
 * Lists job categories; none comes last, so the default value is medical.
 */
using UnityEngine;

public enum JobCategory
{
    medical, paramedical, lodging, none
}
