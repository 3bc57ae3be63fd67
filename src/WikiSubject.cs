/*
 * One wiki entry: a subject name and its text.
 */
using UnityEngine;

public class WikiSubject
{
    public string subjectName = string.Empty;
    public string subjectText = string.Empty;
}
