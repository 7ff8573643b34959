/*
 * Samples frame rate from successive Time.time readings and shows a smoothed value in a UI Text,
 * rebuilding a bounded rolling list and its average each Update.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

using Unity.JalvoDor.Utils;

public class PerfMon : MonoBehaviour
{
    public RenderTexture targetTexture;
    public Text infoText;

    private struct PerfFPS
    {
        public float time;
        public float frameTime;
        public float fps;
        public int frameCount;
    }
    
    float listDur    = 0.0f;
    float avgFPS     = 0.0f;
    float prevFrameTime = -1.0f;
  
    const int maxListFrames = 20;
    
    List<PerfFPS> fpsList =  new List<PerfFPS>(maxListFrames + 10);
    
    public float updateInterval = 0.1f;
    
    void RemFPS()
    {
        // listDur is lowered before the removal so it stays the sum of frameTime over the entries
        // still in the list.
        listDur -= fpsList[0].frameTime;
        fpsList.RemoveAt(0);
    }

    void AddFPS(float time, float frameTime, float cfps, int frameCount)
    {
        // Trimming runs before the add, so the list peaks at maxListFrames + 1 entries, 21 here.
        while (fpsList.Count > maxListFrames)
        {
            RemFPS();
        }
        fpsList.Add(new PerfFPS { time = time, frameTime = frameTime, fps = cfps, frameCount = frameCount });
        listDur += frameTime;
    }

    void UpdateFPS()
    {
        if (fpsList.Count > 5)
        {
            // Mean of per-frame rates, not frames over elapsed time: frame times 0.01 and 0.03
            // give 100 and 33.3, averaging 66.7 rather than 50.
            float fps = 0.0f;
            
            foreach (var p in fpsList)
            {
                fps += p.fps;
            }
            
            fps /= fpsList.Count;

            avgFPS = fps;
        }
        else if (fpsList.Count > 0)
        {
            avgFPS = fpsList[0].fps;
        }
        else
        {
            avgFPS = 0;
        }
    }

    void Update()
    {
        // Time.time is 0 at first, so sampling waits until a reading above zero has been stored; a
        // frame where Time.time does not advance gives an infinite sample.
        if (prevFrameTime > 0.0f)
        {
            float realtimeSinceStartup = Time.time;
            float frameTime = (realtimeSinceStartup - prevFrameTime);
            float cfps = 1.0f / frameTime;
            AddFPS(realtimeSinceStartup, frameTime, cfps, Time.frameCount);
            UpdateFPS();
            if (infoText != null)
                infoText.text = avgFPS.ToString("n2");

            prevFrameTime = realtimeSinceStartup;
        }
        else
        {
            prevFrameTime = Time.time;
        }
    }
}
