/*
 * Shows the theater panel with a label made of the localized day plus the time as given, and fades
 * a curtain image from opaque to clear. OpenCurtain sets opacity to 1, and Update lowers it by
 * speedModifier per second until it reaches zero or below. For example, a speedModifier of 0.5
 * gives a two-second fade. CloseCurtain hides the panel and ends the sequence through
 * TheaterController.
 */
using UnityEngine;
using UnityEngine.UI;

public class TheaterUI : MonoBehaviour
{
    [Header("UI objects access")]
    [SerializeField]
    Text date;
    [SerializeField]
    RectTransform theaterUI_Panel;
    [SerializeField]
    Image curtain;
    float curtainOpacity;
    [SerializeField]
    float speedModifier = 1f;

    // Access to singleton
    public static TheaterUI Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void OpenCurtain(string day_, string time_)
    {
        theaterUI_Panel.gameObject.SetActive(true);
        string dateToDisplay_ = ConfigurationController.GetLocalizedText(day_) + " " + time_;
        date.text = dateToDisplay_;
        curtainOpacity = 1f;
    }

    private void Update()
    {
        if(curtainOpacity > 0)
        {
            curtainOpacity -= Time.deltaTime*speedModifier;
            curtain.color = new Color(curtain.color.r, curtain.color.g, curtain.color.b, curtainOpacity);
        }
    }

    public void CloseCurtain()
    {
        theaterUI_Panel.gameObject.SetActive(false);
        TheaterController.Instance.SequenceIsFinished();
    }
}
