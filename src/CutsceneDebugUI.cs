/*
 * Setup writes a cutscene's name and its end time, as plain float text, into debug text fields;
 * the other fields are not written here.
 */
using UnityEngine.UI;
using UnityEngine;

public class CutsceneDebugUI : MonoBehaviour
{
    [Header("UI objects access")]
    public Text cutsceneName, cutsceneCameras, cutsceneTalks, cutsceneTimer, cutsceneEndAt;

    #region Public methods

    public void Setup(string cutsceneName_, float cutsceneEndAt_)
    {
        cutsceneName.text = cutsceneName_;
        cutsceneEndAt.text = cutsceneEndAt_.ToString();
    }

    public void UpdateUI(BackgroundTalkScene cutsceneDatas_)
    {
    }
    #endregion


}
