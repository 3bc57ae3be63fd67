/*
 * Lists four tonemapper choices; None is the default value zero.
 */
namespace UnityEngine.Rendering.PostProcessing
{
    public enum Tonemapper
    {
        None,
        Neutral,
        ACES,
        Custom
    }
}
