/*
 * Lists the two vignette modes; Classic is the default value zero.
 */
using UnityEngine.Assertions;

namespace UnityEngine.Rendering.PostProcessing
{
    public enum VignetteMode
    {
        Classic,
        Masked
    }
}
