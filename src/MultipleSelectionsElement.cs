using UnityEngine;

/// <summary>
/// This class is just a sample used to see what we have to fill
/// </summary>
[System.Serializable]
public class MultipleSelectionsElement : MonoBehaviour
{
    /// <summary>
    /// Fields listed only as a template; nothing shown reads them.
    /// </summary>
    public GameObject elementGameobject;
    public int pointsValue;
}
