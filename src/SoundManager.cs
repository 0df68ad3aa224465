/*
 * Plays, stops and fades sounds, each SoundList value owning the AudioSource at its index, with a
 * separate source that plays a random chatter clip. FadeOutAudio starts a fade by storing the
 * volume at that moment. Update then lowers the volume by that stored amount per second, so a fade
 * takes about one second, and stops the sound at zero. PlaySound and StopSound both drop any
 * pending fade, so a replayed sound is not faded.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public enum SoundList
    {
        MenuMusic,
        MenuButtonClick,
        WaypointCollected,
        WheelDown,
        WheelUp,
        WheelTouchdown,
        BellyTouchdown,
        WaterCrash,
        ClockAlarm,
        PullUpWarn,
        FireAlarm,
        Alarm1,
        Alarm2,
        TerrainWarn
    }

    // One source per SoundList value, in enum order.
    public List<AudioSource> SoundSources = new List<AudioSource>();
    public AudioSource ChatterSource;
    public List<AudioClip> ChatterClips = new List<AudioClip>();

    // Volume each fading sound had when its fade began.
    private Dictionary<SoundList, float> FadeStartVolumes = new Dictionary<SoundList, float>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        // The loop walks a copy of the keys, because StopSound removes entries while it runs.
        foreach (SoundList CurSound in new List<SoundList>(FadeStartVolumes.Keys))
        {
            AudioSource Source = SoundSources[(int)CurSound];
            // Unscaled, so a pause or double speed does not change the fade length.
            Source.volume = Mathf.Max(0.0f, Source.volume - FadeStartVolumes[CurSound] * Time.unscaledDeltaTime);
            if (Source.volume <= 0.0f)
            {
                StopSound(CurSound);
            }
        }
    }

    public void PlaySound(SoundList Sound, float Pitch = 1.0f, float Volume = 1.0f, bool Loop = false)
    {
        // Cancels any fade in progress so the new play keeps the requested volume.
        FadeStartVolumes.Remove(Sound);

        AudioSource Source = SoundSources[(int)Sound];
        Source.pitch = Pitch;
        Source.volume = Volume;
        Source.loop = Loop;
        Source.Play();
    }

    public void StopSound(SoundList Sound)
    {
        FadeStartVolumes.Remove(Sound);
        SoundSources[(int)Sound].Stop();
    }

    public void FadeOutAudio(SoundList Sound, bool Instant)
    {
        if (Instant)
        {
            StopSound(Sound);
        }
        else if (!FadeStartVolumes.ContainsKey(Sound))
        {
            // A second call during a fade is ignored, so the rate stays based on the first start
            // volume.
            FadeStartVolumes[Sound] = SoundSources[(int)Sound].volume;
        }
    }

    public void PlayChatter()
    {
        // The int overload of Random.Range excludes its upper bound, so any index from 0 to Count
        // - 1 can be chosen.
        ChatterSource.clip = ChatterClips[Random.Range(0, ChatterClips.Count)];
        ChatterSource.Play();
    }

    public void StopChatter()
    {
        ChatterSource.Stop();
    }
}
