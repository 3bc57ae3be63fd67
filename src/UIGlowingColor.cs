/*
 * Pulses an Image's alpha between about zero and 0.3 at speed units per second. The alpha falls
 * from the image's starting value until it drops below zero, then rises until it passes 0.3, and
 * repeats. If there is no Image, the object deactivates itself in Start, so Update never runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGlowingColor : MonoBehaviour
{
    public float speed;
    Image image;
    Color color;
    bool fadeIn;
	// Use this for initialization
	void Start ()
    {
        if (GetComponent<Image>() != null)
        {
            image = GetComponent<Image>();
            color = image.color;
        }
        else
        {
            gameObject.SetActive(false);
            Debug.LogWarning("No Color component attached !");
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (fadeIn == false)
        {
            color.a -= speed * Time.deltaTime;
            image.color = color;
            if (image.color.a < 0)
            {
                fadeIn = true;
            }
        }
        else if (fadeIn == true)
        {
            color.a += speed * Time.deltaTime;
            image.color = color;

            if (image.color.a > 0.3f)
                fadeIn = false;
        }        
    }
}
