/*
 * Stores progress steps as integer flags in PlayerPrefs, so they persist between sessions. A step
 * counts as done only when its key holds 6.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameFrame
{
    // Progress steps, each kept in PlayerPrefs as 6 under "Step_" + its name.
    public static class Steps
    {
        const string Prefix = "Step_";

        public static void AddStep(string stepName)
        {
            // Empty names are not stored, and a step already done is not written again.
            if (string.IsNullOrEmpty(stepName) || CheckStep(stepName))
            {
                return;
            }
            PlayerPrefs.SetInt(Prefix + stepName, 6);
        }

        public static bool CheckStep(string stepName)
        {
            return PlayerPrefs.GetInt(Prefix + stepName) == 6;
        }

        // All of them; an empty list passes.
        public static bool CheckStep(List<string> stepNames)
        {
            // A null list passes just like an empty one.
            if (stepNames == null)
            {
                return true;
            }
            foreach (var s in stepNames)
            {
                if (!CheckStep(s))
                {
                    return false;
                }
            }
            return true;
        }

        public static void RemoveSteps(string stepName)
        {
            // Writes 0 rather than deleting the key; CheckStep reads both as not done.
            PlayerPrefs.SetInt(Prefix + stepName, 0);
        }
    }
}
