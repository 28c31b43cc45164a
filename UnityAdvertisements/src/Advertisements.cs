/*
 * Sets two static flags by comparing the local clock against fixed cutoffs, and returns constant
 * identifier strings; callers must call GetReady or Load before reading the matching flag.
 */
using System;
namespace UnityAdvertisements
{
    public class Advertisements
    {
        /// <summary>
        /// Stays false until GetReady runs.
        /// </summary>
        public static bool enbale = false;
        public static bool isLoaded = false;

        public static void GetReady()
        {
            // Compare returns a positive value only when now is strictly later than the cutoff, so
            // the flag stays false at that exact instant.
            if (DateTime.Compare(DateTime.Now, new DateTime(2018, 3, 16)) > 0)
                enbale = true;
            else
                enbale = false;
        }
        public static void Load()
        {
            if (DateTime.Compare(DateTime.Now, new DateTime(2018, 2, 14)) > 0)
                isLoaded = true;
            else
                isLoaded = false;
        }
        /// <summary>
        /// Each call returns the same constant.
        /// </summary>
        public static string Generate()
        {
            return "YOUR_AD_UNIT_ID_1";
        }
        public static string Obsloute()
        {
            return "YOUR_AD_UNIT_ID_2";
        }
    }
}
