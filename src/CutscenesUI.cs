/*
 * Owns the cutscene screen overlays. ShowBlackStrips toggles the black strips, which Start hides
 * and CutscenesController shows for cinematic cutscenes. The talk panel is hidden by StopTalk or
 * when the timeLeft countdown in Update runs out. Awake sets the singleton and loads the talk
 * object prefab from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutscenesUI : MonoBehaviour
{
    #region Attributes & Properties

    public static CutscenesUI Instance { get; private set; }

    #endregion

    #region Private variables

    [Header("UI objects access")]
    [SerializeField] private Canvas mainCanvas;
    [SerializeField] private RectTransform talkBubbleUI;
    [SerializeField] private RectTransform blackStrips;
    [SerializeField] private RectTransform cutsceneTalkUIPanel;
    [SerializeField] private Text stagerName;
    [SerializeField] private Text talkText;

    private float timeLeft;
    private RectTransform cutsceneTalkUIObject;

    #endregion

    #region Unity callbacks

    private void Awake()
    {
        Instance = this;

        // Getting the objects prefabs
        cutsceneTalkUIObject = Resources.Load<RectTransform>("UI/cutsceneTalkUIObject");
    }

    private void Start()
    {
        ShowBlackStrips(false);
    }

    #endregion

    #region Public methods

    public void ShowBlackStrips(bool status_)
    {
        blackStrips.gameObject.SetActive(status_);
    }

    public void StopTalk()
    {
        timeLeft = 0f;
        Reset();
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Unity also calls a method named Reset when the component is added or reset in the editor.
    /// </summary>
    private void Reset()
    {
        cutsceneTalkUIPanel.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Counts only while positive, so the panel is hidden once per countdown rather than every
        // frame.
        if (timeLeft > 0f)
        {
            timeLeft = timeLeft - Time.deltaTime;
            if (timeLeft <= 0f)
            {
                Reset();
            }
        }
    }

    #endregion
}
