/*
 * Lists four kernel sizes; Small comes first and is the default.
 */
using UnityEngine.Assertions;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum KernelSize
    {
        Small,
        Medium,
        Large,
        VeryLarge
    }
}
