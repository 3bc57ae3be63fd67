/*
 * Lists three color blindness types; Deuteranopia is the default.
 */
using UnityEngine.Assertions;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum ColorBlindnessType
    {
        Deuteranopia,
        Protanopia,
        Tritanopia
    }
}
