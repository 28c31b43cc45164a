/*
 * Holds the game's identifiers and web addresses. Awake prepares the Advertisements part and
 * copies its enable flag into switchOpen. MoreGame and PJ open the set addresses when an instance
 * exists.
 */
using UnityEngine;
using UnityAdvertisements;

namespace GameFrame
{
    // The game's ids and addresses; switchOpen turns the rewarded-ad offers on.
    public class GameInformation : MonoBehaviour
    {
        public static GameInformation gameInformation;
        public static bool switchOpen;
        public string switchID;
        public string moreGameURL;
        public string pjURL;

        void Awake()
        {
            gameInformation = this;
            Advertisements.GetReady();
            // Read once here; later changes to the flag are not seen.
            switchOpen = Advertisements.enbale;
        }

        public static void MoreGame()
        {
            if (gameInformation != null)
            {
                Application.OpenURL(gameInformation.moreGameURL);
            }
        }

        public static void PJ()
        {
            if (gameInformation != null)
            {
                Application.OpenURL(gameInformation.pjURL);
            }
        }
    }
}
