using System.Collections.Generic;
using UnityEngine;

public class StereotypeTalkTrigger : MonoBehaviour
{
    public string stereotypeTalkName;
    public bool isDone;
    public string boundToRoom;//If the collider has to stay bound to a certain room (the village place where it's located for instance)
    public List<StereotypesMiniGame.Stereotype> relatedStereotypes = new List<StereotypesMiniGame.Stereotype>();

    /// <summary>
    /// Returns the sum of pointsValue for this trigger's stereotypes, and 0 when the list is empty.
    /// </summary>
    public float GetEarnablePoints()
    {
        float maxPoints = 0;
        foreach (StereotypesMiniGame.Stereotype currentStereotype in relatedStereotypes)
        {
            maxPoints += currentStereotype.pointsValue;
        }
        return maxPoints;
    }
}
