/*
 * Serializable data for a background talk scene: its talks, involved stagers, end trigger and a
 * timer that Reset zeroes and IsFinished compares to cutsceneEndAt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BackgroundTalkScene
{
    public string sceneName { get; set; }

    public string UIEndTrigger = string.Empty;

    public List<string> stagersInvolved = new List<string>();

    private float cutsceneTimer;

    public float cutsceneEndAt = 0f;

    public CutsceneType cutsceneType;

    public List<BackgroundSceneTalk> sceneTalks = new List<BackgroundSceneTalk>();

    public void Reset()
    {
        Debug.LogFormat("Cutscene {0} reseted...", sceneName);

        cutsceneTimer = 0f;

        foreach (BackgroundSceneTalk talk_ in sceneTalks)
        {
            talk_.isFinished = false;
        }
    }

    public bool IsFinished()
    {
        // With cutsceneEndAt left at its default of 0, this is true straight after Reset, since 0
        // >= 0.
        return cutsceneTimer >= cutsceneEndAt;
    }
}
