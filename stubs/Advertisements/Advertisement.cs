// Plain stand-in for Unity Ads (no ad service: a shown ad is watched to the end), not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        static bool initialized;
        static readonly List<Action> playing = new List<Action>();

        static Advertisement()
        {
            Host.Resetting += () =>
            {
                initialized = false;
                playing.Clear();
            };
            Host.Tick += EndVideos;
        }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        /// <summary>True once initialised.</summary>
        public static bool IsReady()
        {
            return initialized;
        }

        public static bool IsReady(string placementId)
        {
            return initialized;
        }

        /// <summary>The video plays for a frame and the viewer watches it to the end (Finished).</summary>
        public static void Show(string placementId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                playing.Add(() => options.resultCallback(ShowResult.Finished));
        }

        static void EndVideos()
        {
            Action[] ended = playing.ToArray();
            playing.Clear();
            foreach (var a in ended)
                a();
        }
    }
}
