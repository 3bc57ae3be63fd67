/*
 * Lists the three points in rendering at which a post-processing effect can run.
 */
namespace UnityEngine.Rendering.PostProcessing
{
    public enum PostProcessEvent
    {
        BeforeTransparent,
        BeforeStack,
        AfterStack
    }
}
