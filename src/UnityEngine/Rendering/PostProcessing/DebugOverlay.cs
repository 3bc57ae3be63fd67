/*
 * Lists the debug overlay modes; the underscore member takes value 6, so AmbientOcclusion is 7.
 */
namespace UnityEngine.Rendering.PostProcessing
{
    public enum DebugOverlay
    {
        None,
        Depth,
        Normals,
        MotionVectors,
        NANTracker,
        ColorBlindnessSimulation,
        _,
        AmbientOcclusion,
        BloomBuffer,
        BloomThreshold,
        DepthOfField
    }
}
