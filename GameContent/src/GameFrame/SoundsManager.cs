/*
 * Plays the game's short sound effects through one AudioSource. The static helpers take the
 * matching clip from the instance registered in Awake and pass it to PlaySound, so they do nothing
 * before Awake.
 */
using UnityEngine;

namespace GameFrame
{
    public class SoundsManager : MonoBehaviour
    {
        public static SoundsManager instance;
        public AudioClip Pick;
        public AudioClip Key;
        public AudioClip OpenDoor;
        public AudioClip Bubble;
        public AudioClip Congratulation;
        AudioSource source;

        void Awake()
        {
            instance = this;
            source = GetComponent<AudioSource>();
            // Adds a source when the object has none, so PlaySound has one after Awake.
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
            }
        }

        public static void PlaySound_Key()
        {
            if (instance != null)
            {
                PlaySound(instance.Key);
            }
        }

        public static void PlaySound_OpenDoor()
        {
            if (instance != null)
            {
                PlaySound(instance.OpenDoor);
            }
        }

        public static void PLaySound_Bubble()
        {
            if (instance != null)
            {
                PlaySound(instance.Bubble);
            }
        }

        public static void PlaySound_Congratulation()
        {
            if (instance != null)
            {
                PlaySound(instance.Congratulation);
            }
        }

        // No sound without a SoundsManager in the scene or without a clip.
        public static void PlaySound(AudioClip clip)
        {
            if (instance == null || clip == null || instance.source == null)
            {
                return;
            }
            // PlayOneShot lets sounds overlap instead of cutting off one already playing.
            instance.source.PlayOneShot(clip);
        }
    }
}
