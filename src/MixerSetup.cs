/*
 * Applies the saved music and sound-effect volume settings to two audio mixers. Start delays the
 * work by 0.05 s through Invoke. SetMixerLevels then maps each stored level from 0 to 5 onto a
 * decibel value for the mixer's exposed parameter.
 */
using UnityEngine;
using UnityEngine.Audio;

public class MixerSetup : MonoBehaviour 
{
    private float sfxLevel;
    private float musicLevel;

    public AudioMixer sfxMixer;
    public AudioMixer musicMixer;

    // Start is called before the first frame update
    void Start()
    {
        Invoke("SetMixerLevels", 0.05f);
    }

    public void SetMixerLevels()
    {
        // MUSIC SETUP
        musicLevel = PlayerPrefs.GetFloat("volumeMusic");

        if(musicLevel == 0)
        {
            musicMixer.SetFloat("VolumeMusic", -80); // MUTE
        }
        if(musicLevel == 1)
        {
            musicMixer.SetFloat("VolumeMusic", -24); // VERY QUIET
        }
        if(musicLevel == 2)
        {
            musicMixer.SetFloat("VolumeMusic", -12); // QUIETER
        }
        if(musicLevel == 3)
        {
            musicMixer.SetFloat("VolumeMusic", -6); // QUIET
        }
        if(musicLevel == 4)
        {
            musicMixer.SetFloat("VolumeMusic", -3); // SLIGHTLY QUIET
        }
        if(musicLevel == 5)
        {
            musicMixer.SetFloat("VolumeMusic", 1); // LOUD
        }
        
        // SFX SETUP
        sfxLevel = PlayerPrefs.GetFloat("volumeSFX");

        if(sfxLevel == 0)
        {
            // -80 dB is the lowest volume an Audio Mixer accepts, so level 0 means silence.
            sfxMixer.SetFloat("VolumeSFX", -80); // MUTE
        }
        if(sfxLevel == 1)
        {
            sfxMixer.SetFloat("VolumeSFX", -10); // VERY QUIET
        }
        if(sfxLevel == 2)
        {
            sfxMixer.SetFloat("VolumeSFX", -6); // QUIET
        }
        if(sfxLevel == 3)
        {
            sfxMixer.SetFloat("VolumeSFX", -4); // SLIGHTLY QUIET
        }
        if(sfxLevel == 4)
        {
            sfxMixer.SetFloat("VolumeSFX", -2); // SLIGHTLY LOUD
        }
        if(sfxLevel == 5)
        {
            sfxMixer.SetFloat("VolumeSFX", 1); // LOUD
        }
    }
}
