/*
 * Lists the three cutscene kinds; cinematic is the default value.
 */
using UnityEngine;

public enum CutsceneType
{
    cinematic, background, cinematicStereotype
}
