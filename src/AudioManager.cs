/*
 * Controls volume and playback for several channels through one AudioMixer, whose exposed
 * parameters are addressed by name. The manager is held as a static instance, and copies that
 * arrive later destroy themselves in Awake. Levels are in decibels, and -80 is the muted level
 * throughout. SetVolumeLevel and GetVolumeLevel are the only paths to the mixer. The Game and
 * Master properties and the BGMute and SFXMute helpers also save levels to PlayerPrefs, while
 * ToggleMute only stores the current mixer value in a per-channel restore field and swaps in -80
 * or that stored value.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager _Instance;
    /// <summary>
    /// Checked in Awake before the static instance check; it is set only after the saved mute flags
    /// have been applied.
    /// </summary>
    public bool isInit = false;
    
    public AudioMixer Mixer;

    public AudioClip[] GameSoundArray;

    public AudioClip[] UISFXArray;

    public AudioClip[] MusicArray;

    public AudioSource GameplayAudioSrc;
    public AudioSource UIAudioSrc;
    public AudioSource AmbientAudioSrc;
    public AudioSource MusicAudioSrc;

    float _BG, _Music, _Ambient, _SFX, _UI;

    /// <summary>
    /// Keys under which SaveChannelVolumePP stores each channel's level as a float.
    /// </summary>
    const string ppMaster = "PLAYER_AUDIOLVL_MASTER";
    const string ppBG = "PLAYER_AUDIOLVL_BG";
    const string ppMusic = "PLAYER_AUDIOLVL_BGMUSIC";
    const string ppAmbient = "PLAYER_AUDIOLVL_BGAMBIENT";
    const string ppSFX = "PLAYER_AUDIOLVL_SFX";
    const string ppUI = "PLAYER_AUDIOLVL_SFXUI";
    const string ppGame = "PLAYER_AUDIOLVL_SFXGAME";

    public float BG, Music, Ambient, SFX, UI;


    float _Game, _Master;

    public float Game
    {
        get
        {
            return _Game;
        }
        // Example: Game is -10 and unmuted. Setting -80 makes GameMute true, which stores -10 in
        // GameRestore and sets Game to -80 again; GameMute is now true, so the else branch writes
        // -80 to the mixer and to PlayerPrefs.
        set
        {
            // -80 goes through GameMute first so the previous level is kept for restoring; GameMute
            // then sets -80 here again, which reaches the mixer.
            if (value == -80f && !GameMute)
                GameMute = true;
            else
            {
                _Game = value;
                SetVolumeLevel(Vol.GameSFX, value);
                SaveChannelVolumePP(Vol.GameSFX,value);
            }
        }
    }
    public float Master
    {
        get
        {            
            return _Master;
        }
        // Setting -80 first copies the current level into MasterRestore, unless MasterMute is
        // already set or the level is already -80, and then sets MasterMute. Every value, -80
        // included, is then written to _Master, the mixer and PlayerPrefs, and a non-muted value
        // leaves MasterMute as it was.
        set
        {
            if (value == -80f)
            {
                if (!MasterMute && _Master!=-80f)
                    MasterRestore = _Master;
                
                MasterMute = true;
            }

            _Master = value;
            SetVolumeLevel(Vol.Master,value);
            SaveChannelVolumePP(Vol.Master, value);
        }
    }

    /// <summary>
    /// Per-channel levels stored at mute time. ToggleMute shares GameRestore with GameMute and
    /// MasterRestore with the Master setter, so a mute through one path overwrites the value stored
    /// by the other.
    /// </summary>
    float GameRestore, MusicRestore, UIRestore, AmbientRestore, MasterRestore, SFXRestore, BGRestore;
 
    bool _GameMute, _MusicMute, _MasterMute, _UIMute, _AmbientMute;
    public bool MusicMute, UIMute, AmbientMute, MasterMute;
    public bool GameMute
    {
        get
        {
            return _GameMute;
        }
        set
        {
            // A repeated value returns early, so a second mute does not overwrite the restore level.
            if (_GameMute == value)
                return;

            _GameMute = value;

            if(value == true)
            {
                // The current level is saved before Game is set to -80, which sets the mixer.
                GameRestore = Game;
                Game = -80f;
            }else if(value == false)
            {
                Game = GameRestore;
            }
        }
    }


    public void Awake()
    {
        // A duplicate from scene reload is destroyed and leaves _Instance to the live manager.
        if (isInit)
        {
            DestroyImmediate(gameObject);
            return;
        }

        if (_Instance != null && _Instance != this)
        {
            DestroyImmediate(gameObject);
            return;
        }

        _Instance = this;
        // Saved mute flags are applied here. With no Mixer assigned, the mute calls change nothing
        // on the mixer and save 0 as the level, because GetVolumeLevel then returns 0.
        LoadVolumesFromPP();

        isInit = true;
    }

    /// <summary>
    /// Each case reads the channel's current mixer level into its restore field before writing -80,
    /// so muting twice in a row stores -80 and a later unmute restores -80. Example: SFX is at -5;
    /// mute stores -5 and sets -80, and unmute sets -5 back. Nothing here is saved to PlayerPrefs.
    /// </summary>
    public void ToggleMute(Vol Channel, bool mute)
    {
         switch (Channel)
        {
            case Vol.Master:
                {
                    if (mute)
                    {
                        MasterRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel, -80f);
                    }
                    else
                    {
                        SetVolumeLevel(Channel, MasterRestore);
                    }
                }
                break;

            case Vol.BG:
                {
                    if (mute)
                    {
                        BGRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel, -80f);
                    }
                    else
                    {
                        SetVolumeLevel(Channel, BGRestore);
                    }
                }
                break;

            case Vol.SFX:
                {
                    if (mute)
                    {
                        SFXRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel, -80f);
                    }
                    else
                    {
                        SetVolumeLevel(Channel,SFXRestore);
                    }
                }
                break;

            case Vol.UISFX:
                {
                    if (mute)
                    {
                        UIRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel, -80f);
                    }
                    else
                    {
                       SetVolumeLevel(Channel,UIRestore);
                    }
                }
                break;

            case Vol.MusicBG:
                {
                    if(mute)
                    {
                        MusicRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel,-80f);
                    }
                    else
                    {
                        SetVolumeLevel(Channel,MusicRestore);
                    }
                }
                break;

            case Vol.AmbientBG:
                {
                    if(mute)
                    {
                        AmbientRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel,-80f);
                    }
                    else
                    {
                        SetVolumeLevel(Channel,AmbientRestore);
                    }
                }
                break;

            case Vol.GameSFX:
                {
                    if (mute)
                    {
                        GameRestore = GetVolumeLevel(Channel);
                        SetVolumeLevel(Channel, -80f);
                    }
                    else
                    {
                        SetVolumeLevel(Channel,GameRestore);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// An index outside GameSoundArray throws, while a null clip or a missing source only logs. If
    /// the gameplay source is already playing, the call returns and the requested sound is not
    /// played.
    /// </summary>
    public void PlayGameSound(int index)
    {
        if (GameSoundArray[index] != null)
        {
            if (GameplayAudioSrc != null)
            {
                Debug.Log("Audio Source Vol: " + GameplayAudioSrc.volume);
                Debug.Log("Mixer Audio Vol:  " + GetVolumeLevel(Vol.GameSFX));

                if (GameplayAudioSrc.isPlaying)
                    return;

                if (GameplayAudioSrc.clip != GameSoundArray[index])
                    GameplayAudioSrc.clip = GameSoundArray[index];

                GameplayAudioSrc.Play();
            }
            else
            {
                Debug.Log("GameSoundArray[" + index + "] Returned null..");
            }
        }
        else
        {
            Debug.Log("GameSoundArray[" + index + "] Returned null..");
        }
    }

    /// <summary>
    /// Unlike PlayGameSound, a clip that is playing is stopped so the new one starts at once. The
    /// clip is reassigned only when it differs from the current one.
    /// </summary>
    public void PlayUISound(int index)
    {
        if (UISFXArray[index] != null)
        {
            if (UIAudioSrc != null)
            {
                if (UIAudioSrc.isPlaying)
                    UIAudioSrc.Stop();

                if (UIAudioSrc.clip != UISFXArray[index])
                    UIAudioSrc.clip = UISFXArray[index];

                UIAudioSrc.Play();
            }
            else
            {
                Debug.Log("GameSoundArray[" + index + "] Returned null..");
            }
        }
        else
        {
            Debug.Log("GameSoundArray[" + index + "] Returned null..");
        }
    }

    /// <summary>
    /// Same stop-then-play order as PlayUISound, on the music source.
    /// </summary>
    public void PlayMusicTrack(int index)
    {
        if (MusicArray[index] != null)
        {
            if (MusicAudioSrc != null)
            {
                if (MusicAudioSrc.isPlaying)
                    MusicAudioSrc.Stop();

                if (MusicAudioSrc.clip != MusicArray[index])
                    MusicAudioSrc.clip = MusicArray[index];

                MusicAudioSrc.Play();
            }
            else
            {
                Debug.Log("GameSoundArray[" + index + "] Returned null..");
            }
        }
        else
        {
            Debug.Log("GameSoundArray[" + index + "] Returned null..");
        }
    }


    /// <summary>
    /// Raw mixer accessors that save nothing; with no Mixer, the getters return 0 and the setters
    /// do nothing.
    /// </summary>
    public float MasterVol
    {
        get
        {
            return GetVolumeLevel(Vol.Master);
        }
        set
        {
            SetVolumeLevel(Vol.Master, value);
        }
    }
    public float MasterBGVol
    {
        get
        {
            return GetVolumeLevel(Vol.BG);
        }
        set
        {
            SetVolumeLevel(Vol.BG, value);
        }
    }

    public float MasterSFXVol
    {
        get
        {
            return GetVolumeLevel(Vol.SFX);
        }
        set
        {
            SetVolumeLevel(Vol.SFX, value);
        }
    }

    /// <summary>
    /// Unmuting sets 0 dB instead of an earlier level, and neither branch saves to PlayerPrefs or
    /// changes _Master.
    /// </summary>
    public void MasterMuteToggle(bool toggle)
    {
        if(toggle)
            MasterVol = -80f;
        else
            MasterVol = 0f;
    }

    /// <summary>
    /// Unmuting sets a fixed 2 dB. The saved value is read back from the mixer after the set, so it
    /// matches what the mixer holds.
    /// </summary>
    public void BGMute(bool toggle)
    {
        if (toggle)
            MasterBGVol = -80f;
        else
            MasterBGVol = 2f;

        SaveChannelVolumePP(Vol.BG, MasterBGVol);
    }

    /// <summary>
    /// Same as BGMute, with 3 dB as the unmuted level.
    /// </summary>
    public void SFXMute(bool toggle)
    {
        if (toggle)
            MasterSFXVol = -80f;
        else
            MasterSFXVol = 3f;

        SaveChannelVolumePP(Vol.SFX, MasterSFXVol);
    }

    /// <summary>
    /// Reads the PLAYER_MUTE_BG and PLAYER_MUTE_SFX flags that SettingsController writes. Only a
    /// stored 1 mutes; an absent key or a 0 leaves the mixer untouched, so nothing is unmuted here.
    /// </summary>
    void LoadVolumesFromPP()
    {
        int bgChannel = 0;
        int sfxChannel = 0;

        if (PlayerPrefs.HasKey("PLAYER_MUTE_BG"))
            bgChannel = PlayerPrefs.GetInt("PLAYER_MUTE_BG");
        if (PlayerPrefs.HasKey("PLAYER_MUTE_SFX"))
            sfxChannel = PlayerPrefs.GetInt("PLAYER_MUTE_SFX");

        if (bgChannel == 1)
        {
            BGMute(true);
        }

        if (sfxChannel == 1)
        {
            SFXMute(true);

        }
    }

    #region General Mixer Commands

    /// <summary>
    /// Saves the level f under the channel's key; channels without a case save nothing.
    /// </summary>
    void SaveChannelVolumePP(Vol v,float f)
    {
        string channel = string.Empty;
        switch(v)
        {
            case Vol.Master: { channel = ppMaster; } break;
            case Vol.AmbientBG: { channel = ppAmbient; } break;
            case Vol.MusicBG: { channel = ppMusic; } break;
            case Vol.SFX:  { channel = ppSFX; } break;
            case Vol.BG:  { channel = ppBG; } break;
            case Vol.GameSFX:  { channel = ppGame; } break;
        }
        if(channel!=string.Empty)
        {
            PlayerPrefs.SetFloat(channel,f);
        }

    }

    /// <summary>
    /// SetVolumeLevel, its only caller, has already checked Mixer for null.
    /// </summary>
    void MixerSetFloat(string k, float v)
    {
        if (Mixer != null)
        {
            Mixer.SetFloat(k, v);
        }
    }

    /// <summary>
    /// Returns 0 when there is no Mixer or the channel has no case; the bool result of GetFloat is
    /// not checked.
    /// </summary>
    public float GetVolumeLevel(Vol v)
    {
        float level = 0f;

        if (Mixer == null)
            return level;

        switch (v)
        {
            case Vol.Master: { Mixer.GetFloat("MasterVolume", out level); } break;
            case Vol.BG: { Mixer.GetFloat("BGVolume", out level); } break;
            case Vol.SFX: { Mixer.GetFloat("SFXVolume", out level); } break;
            case Vol.MusicBG: { Mixer.GetFloat("MusicBGVolume", out level); } break;
            case Vol.AmbientBG: { Mixer.GetFloat("AmbientBGVolume", out level); } break;
            case Vol.UISFX: { Mixer.GetFloat("UISFXVolume", out level); } break;
            case Vol.GameSFX: { Mixer.GetFloat("GameSFXVolume", out level); } break;
        }

        return level;

    }

    /// <summary>
    /// The parameter names must match the mixer's exposed names exactly, and are the same strings
    /// that GetVolumeLevel reads.
    /// </summary>
    public void SetVolumeLevel(Vol v,float vol)
    {
        if (Mixer == null)
            return;

        switch (v)
        {
            case Vol.Master:
                MixerSetFloat("MasterVolume", vol);
                break;
            case Vol.BG:
                MixerSetFloat("BGVolume", vol);
                break;
            case Vol.MusicBG:
                MixerSetFloat("MusicBGVolume", vol);
                break;
            case Vol.AmbientBG:
                MixerSetFloat("AmbientBGVolume", vol);
                break;
            case Vol.SFX:
                MixerSetFloat("SFXVolume", vol);
                break;
            case Vol.UISFX:
                MixerSetFloat("UISFXVolume", vol);
                break;
            case Vol.GameSFX:
                MixerSetFloat("GameSFXVolume", vol);
                break;
        }        
    }

    #endregion
}
