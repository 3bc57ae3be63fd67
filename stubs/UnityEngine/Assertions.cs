// Stand-in for the Unity engine: the UnityEngine.Assertions namespace, which src/ names in a
// using line and calls nothing of.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
