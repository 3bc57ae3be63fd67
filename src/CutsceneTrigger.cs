/*
 * Marks a cutscene trigger: Triggered clears operational, and
 * CutscenesController.InitializeTriggers reads activateAtStart.
 */
using UnityEngine;

public class CutsceneTrigger : MonoBehaviour
{
    #region Inspector variables

    public bool operational;
    public bool activateAtStart;

    #endregion

    #region Public methods

    public void Triggered()
    {
        operational = false;
    }

    #endregion
}
