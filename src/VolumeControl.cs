/*
 * Binds one mixer channel to a slider and a mute toggle. A toggle change goes through the Mute
 * property to AudioManager.ToggleMute. A slider change is mapped from the 0 to 1 range to decibels
 * and written to the mixer. After either one, the Volume field is read again from the mixer.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(Slider))]
public class VolumeControl : MonoBehaviour
{
    public AudioManager Aud;
    public Vol Channel;
    public Toggle MuteToggle;
    public Slider VolumeLevel;

    public TMP_Text VolumeText;
    public Sprite MuteSprite;
    public Sprite NotMuteSprite;
    public Image ToggleMuteImage;
    [Range(-80f, 3f)]
    public float Volume;
    bool _Mute;

    public System.Action<Vol> OnAction;
    public System.Action<Vol> OffAction;

    public void Awake()
    {
        if (Aud == null)
        {
            Aud = AudioManager._Instance;
        }
    }

    /// <summary>
    /// Only a change of value reaches the mixer, so repeating the same toggle state does not store
    /// the restore level again.
    /// </summary>
    public bool Mute
    {
        get
        {
            return _Mute;
        }
        set
        {
            if (_Mute != value)
            {
                _Mute = value;
                onMuteChange(value);
            }
        }
    }

    public void Start()
    {
        if (OnAction == null)
            OnAction = MuteChannel;
        if (OffAction == null)
            OffAction = UnMuteChannel;

        RefreshUI();
    }

    /// <summary>
    /// Both methods act on the Channel field, not on the argument v.
    /// </summary>
    public void MuteChannel(Vol v)
    {
        Aud.ToggleMute(Channel, true);
        RefreshUI();
    }

    public void UnMuteChannel(Vol v)
    {
        Aud.ToggleMute(Channel, false);
        RefreshUI();
    }

    public void ToggleButtonPressed(bool value)
    {
        Mute = value;
    }

    /// <summary>
    /// Example: a slider value of 0.5 gives 0.5 × 0.83 × 100 − 80 = −38.5 dB; 0 gives −80 and 1
    /// gives 3, the ends of the Volume range.
    /// </summary>
    public void SliderManualChangeValue(float value)
    {
        float converted = ConvertDisplayToVolume(value);
        ChangeChannelVolume(Channel, converted);
        RefreshUI();
    }

    void ChangeChannelVolume(Vol channel, float val)
    {
        if (Aud == null)
            return;

        Aud.SetVolumeLevel(Channel, val);
    }

    void onMuteChange(bool Mute)
    {
        if (Mute)
            MuteChannel(Channel);
        else
            UnMuteChannel(Channel);
    }

    /// <summary>
    /// Falls back to the static instance if Awake found none; if that is still null, this throws.
    /// </summary>
    void RefreshVolume()
    {
        if (Aud == null)
            Aud = AudioManager._Instance;
        Volume = Aud.GetVolumeLevel(Channel);

    }

    void RefreshUI()
    {
        RefreshVolume();
    }

    /// <summary>
    /// Multiplies by 0.88, so −50 dB becomes −44.
    /// </summary>
    public float ConvertVolumeToDisplay(float ActualVolume)
    {
        float maxVolume = 88;
        float display = ActualVolume * (maxVolume / 100);

        return display;
    }

    /// <summary>
    /// Maps the slider's 0 to 1 onto -80 to 3 dB. This is not the inverse of
    /// ConvertVolumeToDisplay.
    /// </summary>
    public float ConvertDisplayToVolume(float VolumePercent)
    {
        float val = VolumePercent * (83f / 100f);
        val *= 100;
        val -= 80;

        return val;
    }
}
