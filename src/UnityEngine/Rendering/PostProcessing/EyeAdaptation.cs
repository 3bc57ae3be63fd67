/*
 * Lists the two eye adaptation modes; Progressive is the default.
 */
namespace UnityEngine.Rendering.PostProcessing
{
    public enum EyeAdaptation
    {
        Progressive,
        Fixed
    }
}
