/*
 * Lists the three color grading modes; LowDefinitionRange is the default.
 */
namespace UnityEngine.Rendering.PostProcessing
{
    public enum GradingMode
    {
        LowDefinitionRange,
        HighDefinitionRange,
        External
    }
}
