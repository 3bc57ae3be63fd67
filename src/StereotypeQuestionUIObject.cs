/*
 * One agree-or-disagree question about a stereotype. Setup fills the text, copies the stereotype's
 * sentence key, points and truth value, and resets feedback to none. AnswerQuestion removes both
 * buttons, shows feedback coloured by correctness, awards points to the player and to
 * StereotypesMiniGame on a right answer, and then asks the mini-game to check whether all
 * questions are answered.
 */
using UnityEngine;
using UnityEngine.UI;

public class StereotypeQuestionUIObject : MonoBehaviour
{
    [SerializeField] RectTransform questionTransform = null;
    [SerializeField] RectTransform feedbackTransform = null;

    string questionName;

    public float pointsValue { get; private set; }

    public FeedbackTypes feedbackType { get; private set; }

    bool isTrue;

    public void Setup(StereotypesMiniGame.Stereotype stereotype_)
    {
        questionTransform.Find("stereotypeQuestionText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText(stereotype_.stereotypeSentence);
        questionName = stereotype_.stereotypeSentence;
        pointsValue = stereotype_.pointsValue;
        isTrue = stereotype_.isTrue;
        feedbackType = FeedbackTypes.none;
        feedbackTransform.gameObject.SetActive(false);
    }


    public void AnswerQuestion(bool answer_)
    {
        SoundManager.Instance.PlaySound("buttonClick");

        feedbackTransform.gameObject.SetActive(true);

        // The key is "feedback_accord" when the answer matches isTrue and "feedback_pasAccord"
        // otherwise.
        feedbackTransform.Find("feedbackTypeText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + (isTrue == answer_ ? "accord" : "pasAccord"));
        feedbackTransform.Find("feedbackText").GetComponent<Text>().text = ConfigurationController.GetLocalizedText("feedback_" + questionName);

        // Destroying both buttons makes the answer one-shot.
        Destroy(questionTransform.Find("trueButton").gameObject);
        Destroy(questionTransform.Find("falseButton").gameObject);

        if (isTrue == answer_)
        {
            feedbackTransform.GetComponent<RawImage>().color = new Color32(133, 186, 109, 255);
        }
        else
        {
            feedbackTransform.GetComponent<RawImage>().color = new Color32(209, 143, 151, 255);
        }

        // A wrong answer sets the type but earns nothing.
        if (answer_ == isTrue)
        {
            feedbackType = FeedbackTypes.good;
            PlayerController.Instance.AddToPlayerScore(pointsValue);
            StereotypesMiniGame.Instance.AddToPointsEarned(pointsValue);
        }
        else
        {
            feedbackType = FeedbackTypes.wrong;
        }

        // Called after feedbackType is set, so the check sees this answer.
        StereotypesMiniGame.Instance.CheckIfAllAnsweredQuestions();
    }
}
