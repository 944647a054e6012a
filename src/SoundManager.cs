/*
 * Plays one-shot effects through a single AudioSource it adds to itself. The source is muted from
 * GameManager's sound setting in Awake and again by UpdateAudioMixer.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public enum Effects
    {
        RewardGold,
        Purchase,
    }

    public AudioSource Source;

    private void Awake()
    {
        Source = gameObject.AddComponent<AudioSource>();
        Source.mute = !Singleton<GameManager>.Instance.SoundEnabled;
    }

    public void PlayEffect(Effects effect)
    {
        // The clip path comes from the enum name, for example Sounds/Purchase.
        Source.PlayOneShot(Resources.Load<AudioClip>("Sounds/" + effect));
    }

    public void PlayEffect(AudioClip[] clips)
    {
        // Picks uniformly among the clips, since the int Range excludes Length.
        Source.PlayOneShot(clips[Random.Range(0, clips.Length)]);
    }

    public void StopLoopedSound()
    {
        Source.Stop();
    }
}
