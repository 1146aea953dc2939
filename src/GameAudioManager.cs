/*
 * Plays sound effects through one shared AudioSource, reached through a static instance, only when
 * the global sound setting is on.
 */
using UnityEngine;

public class GameAudioManager:MonoBehaviour {
    public static GameAudioManager Instance;
    public AudioSource GameAudio;
    [Header("Sound")]
    public AudioClip BackClip;
    public AudioClip ClickClip;
    public AudioClip CollectGoldsClip;
    public AudioClip LevelUpClip;
    public AudioClip NewRecordClip;
    public AudioClip[] HitZombieClips;
    public AudioClip[] ZombieChaseClips;

    void Awake()
    {
        // Callers using Instance before this Awake runs get null.
        Instance=this;
    }

    public void Play(AudioClip clip)
    {
        if (GlobalData.instance.GameSound)
        {
            // Replacing the clip cuts off any sound still playing.
            GameAudio.clip = clip;
            GameAudio.Play();
        }
    }
}
