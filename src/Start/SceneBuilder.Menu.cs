using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildMenu()
    {
    }
}
