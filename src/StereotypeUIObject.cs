/*
 * Displays one stereotype sentence, localized as talk text, beside a toggle. GetStatus returns the
 * toggle's state and UpdateVisual shows that state as one of two status colors.
 */
using UnityEngine;
using UnityEngine.UI;

public class StereotypeUIObject : MonoBehaviour
{
    [SerializeField] Text stereotypeText;
    [SerializeField] Toggle toggle;
    [SerializeField] RawImage backgroundImage;
    [SerializeField] RawImage statusImage;

    public void Setup(string stereotypeText_, bool isPair_)
    {
        stereotypeText.text = ConfigurationController.GetLocalizedTalkText(stereotypeText_);
        if (isPair_)
        {
            // Only pair rows get the light grey background. Other rows keep the prefab's color,
            // which gives alternating rows.
            backgroundImage.color = new Color32(234, 234, 234, 255);
        }
    }
    
    public bool GetStatus()
    {
        return toggle.isOn;
    }

    public void UpdateVisual()
    {
        if (GetStatus())
        {
            statusImage.color = new Color32(255, 183, 168, 255);
        }
        else
        {
            statusImage.color = new Color32(115, 198, 212, 255);
        }
    }

}
