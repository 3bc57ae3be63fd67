/*
 * Component whose Start and Update are empty, so attaching it adds no behaviour.
 */
using UnityEngine;

public class Disabler : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
