/*
 * Lets other scripts play, stop, pause or resume the single assigned AudioSource. The elevator
 * calls MusicBegin.
 */
using UnityEngine;

public class MusicController : MonoBehaviour
{
    public AudioSource song;

    public void MusicBegin()
    {
        song.Play();
    }
    public void MusicOff()
    {
        song.Stop();
    }
    public void MusicPause()
    {
        song.Pause();
    }
    public void MusicUnPause()
    {
        song.UnPause();
    }
}
