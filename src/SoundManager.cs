/*
 * Plays one-shot effects and looping music through one AudioSource on a single persistent
 * instance, with the mute and music choices kept in PlayerPrefs. Each Sound counts its own
 * overlapping plays, and that count caps how many can run at once and divides their volume.
 * Toggling mute or music writes the preference and raises a static event carrying the new state.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundManager : MonoBehaviour
{

    /// <summary>
    /// Holds the first instance to wake; any later one destroys its own GameObject in Awake.
    /// </summary>
    public static SoundManager Instance;
    [Header("Max number allowed of same sounds playing together")]
    public int maxSimultaneousSounds = 7;

    [Header("Music & Ambient Clips")]
    [SerializeField] public Sound Music;
    public Sound Ambient;

    [Header("SFX Clips")]
    [Header("--Ball SFX")]
    public Sound BallBounce;
    public Sound BallShoot;
    public Sound BallLift;
    [Header("--Game SFX")]
    public Sound GameStart;
    [Header("--UI SFX")]
    public Sound ButtonClick;
    public Sound CoinSpend;
    public Sound CoinGain;

    private AudioSource _AudioSource;

    private const string _MUTE_PREF_KEY = "MutePreference";
    private const int _MUTED = 1;
    private const int _UN_MUTED = 0;

    private const string _MUSIC_PREF_KEY = "MusicPreference";
    private const int _MUSIC_OFF = 0;
    private const int _MUSIC_ON = 1;

    private void Awake()
    {
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    private void Start()
    {

        _AudioSource = GetComponent<AudioSource>();
        // Applies the saved mute choice to the source, which silences music and effects alike.
        SetMute(IsMuted());
    }

    public void PlaySound(Sound sound, bool autoScaleVolume = true, float maxVolumeScale = 1f)
    {
        StartCoroutine(CRPlaySound(sound, autoScaleVolume, maxVolumeScale));
    }

    private IEnumerator CRPlaySound(Sound sound, bool autoScaleVolume = true, float maxVolumeScale = 1f)
    {
        // Plays over the cap are dropped, not queued.
        if (sound.simultaneousPlayCount >= maxSimultaneousSounds)
        {
            yield break;
        }

        sound.simultaneousPlayCount++;

        float vol = maxVolumeScale;
        // The count already includes this play, so the n-th overlapping copy plays at
        // maxVolumeScale / n; e.g. the third copy at scale 1 plays at 1/3.
        if (autoScaleVolume && sound.simultaneousPlayCount > 0)
        {
            vol /= sound.simultaneousPlayCount;
        }
        // Covers a PlaySound call made before Start has fetched the component.
        if(_AudioSource==null)
        {
            Debug.Log("This is an error coming up");
            _AudioSource = GetComponent<AudioSource>();
        }
        _AudioSource.PlayOneShot(sound.clip, vol);

        // The slot frees after 70% of the clip, so e.g. a 2-second clip counts against the cap for
        // 1.4 seconds.
        float delay = sound.clip.length * 0.7f;
        yield return new WaitForSeconds(delay);

        sound.simultaneousPlayCount--;
    }

    public void PlayMusic(Sound music, bool loop = true)
    {
        if (music == null)
        {
            music = Ambient;
        }
        // With music off the call returns without stopping anything already playing.
        if (IsMusicOff())
        {
            return;
        }

        // Music plays as the source's own clip, looping as asked, outside the effects' cap and
        // volume scaling.
        _AudioSource.clip = music.clip;
        _AudioSource.loop = loop;
        _AudioSource.Play();

    }

    public void PauseMusic()
    {
        _AudioSource.Pause();
    }

    public void ResumeMusic()
    {
        _AudioSource.UnPause();
    }

    public void Stop()
    {
        _AudioSource.Stop();
    }

    public bool IsMuted()
    {
        // An unset preference reads as unmuted, and IsMusicOff likewise reads an unset value as
        // music on.
        return PlayerPrefs.GetInt(_MUTE_PREF_KEY, _UN_MUTED) == _MUTED;
    }

    public bool IsMusicOff()
    {
        return PlayerPrefs.GetInt(_MUSIC_PREF_KEY, _MUSIC_ON) == _MUSIC_OFF;
    }

    public void ToggleMute()
    {
        bool shouldBeMuted = !IsMuted();
        if (shouldBeMuted)
        {
            PlayerPrefs.SetInt(_MUTE_PREF_KEY, _MUTED);
            MuteStatusChanged(true);
        }
        else
        {
            PlayerPrefs.SetInt(_MUTE_PREF_KEY, _UN_MUTED);
            MuteStatusChanged(false);
        }

        // The preference is stored and the event raised before the source itself is muted or
        // unmuted.
        SetMute(shouldBeMuted);
    }
    /// <summary>
    /// Only the preference changes and the event fires; this method leaves the source's playback as
    /// it was.
    /// </summary>
    public void ToggleMusic()
    {
        if (IsMusicOff())
        {
            PlayerPrefs.SetInt(_MUSIC_PREF_KEY, _MUSIC_ON);
            MusicStatusChanged(true);
        }
        else
        {
            PlayerPrefs.SetInt(_MUSIC_PREF_KEY, _MUSIC_OFF);
            MusicStatusChanged(false);
        }
    }
    private void SetMute(bool isMuted)
    {

        _AudioSource.mute = isMuted;

    }
    [System.Serializable]
    public class Sound
    {
        public AudioClip clip;

        [HideInInspector]
        public int simultaneousPlayCount;
    }
    public delegate void OnMuteStatusChanged(bool isMuted);
    public static event OnMuteStatusChanged MuteStatusChanged;
    public delegate void OnMusicStatusChanged(bool isOn);
    public static event OnMusicStatusChanged MusicStatusChanged;
}
