/*
 * Places a clickable bonus button over this world object while virus view is on. ActivateVirus
 * creates the button from a Resources prefab under virusSignsUI. Until then, Update does nothing
 * because the button is null. After that, Update moves the button to the object's screen position
 * each frame and hides it when virus view is off. A click plays a sound, credits one spotted sign
 * and shows the running count out of 7. Two seconds later it destroys both this object and the
 * button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VirusViewBonusPoints : MonoBehaviour
{
    Button button;

    public RectTransform virusSignsUI;


    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (VirusViewController.Instance.IsVirusViewActive())
        {
            if(button != null)
            {
                // Activate the button
                button.gameObject.SetActive(true);
                // Screen point from the main camera; z is then set to zero for the UI.
                Vector3 buttonPos = Camera.main.WorldToScreenPoint(transform.position);
                button.GetComponent<RectTransform>().position = new Vector3(buttonPos.x, buttonPos.y, 0);
            }
        }
        else
        {
            if (button != null)
            {
                button.gameObject.SetActive(false);
            }
        }
    }

    public void ActivateVirus()
    {
        Debug.Log("Virus triggered !");
        Button virusButton = Instantiate(Resources.Load<Button>("UI/virusSignButton"));
        virusButton.onClick.AddListener(Clicked);
        // Passing false keeps the prefab's local layout under the new parent instead of its world
        // position.
        virusButton.transform.SetParent(virusSignsUI, false);
        button = virusButton;
    }

    public void DesactivateVirus()
    {
        Destroy(button.gameObject);
    }

    public void Clicked()
    {
        // One click counts: the button stays shown, but refuses clicks, until it is destroyed.
        button.interactable = false;
        SoundManager.Instance.PlaySound("virusBonus");
        VirusViewController.Instance.VirusSignSpotted();
        button.transform.Find("countText").GetComponent<Text>().text = VirusViewController.Instance.virusSignsSpotted.ToString()+"/7";
        StartCoroutine(CLICKSEQUENCE());
    }

    IEnumerator CLICKSEQUENCE()
    {
        // Animation of getting the number up
        button.GetComponent<Animator>().SetTrigger("Fade");

        // Wait for the animation to end
        yield return new WaitForSeconds(2.0f);
        Destroy(gameObject);
        if(button != null)
        {
            Destroy(button.gameObject);
        }        
    }
}
