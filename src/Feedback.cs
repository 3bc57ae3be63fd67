/*
 * Data for the end-of-game report. A Feedback holds one minigame's score, max score and badge,
 * plus its Corrections. Each Correction is a described score line, flagged as an error or not, and
 * AddCorrection appends them in call order.
 */
using System.Collections.Generic;

public class Correction
{
    public float score;
    public bool isAnError;
    public string correctionDescription = string.Empty;

    public Correction(string correctionDescription_, float score_, bool isAnError_)
    {
        correctionDescription = correctionDescription_;
        score = score_;
        isAnError = isAnError_;
    }
}

public class Feedback
{
    public float score;
    public float maxScore;
    public Badges badge;
    public string miniGameName = string.Empty;
    public List<Correction> corrections = new List<Correction>();

    public void AddCorrection(string correctionDescription_, float score_, bool isAnError_)
    {
        corrections.Add(new Correction(correctionDescription_, score_, isAnError_));
    }
}
