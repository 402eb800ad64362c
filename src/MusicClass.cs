/*
 * Plays background music from an object kept alive across scene loads, so the menus reuse the same
 * player.
 */
using UnityEngine;

public class MusicClass : MonoBehaviour
{
    private AudioSource _audioSource;

    /// <summary>
    /// Set to true once PlayFirstTime has started playback, and reset only in Awake.
    /// </summary>
    bool primeravez;

    void Awake()        //create music player, which will not be destroyed on load
    {
        DontDestroyOnLoad(transform.gameObject);
        _audioSource = GetComponent<AudioSource>();
        primeravez = false;

    }

    public void PlayMusic()
    {
        // Calling this while music is already playing does nothing, so the track is not restarted.
        if (_audioSource.isPlaying) return;
        _audioSource.Play();
    }

    public void ContinueMusic()
    {
        if (_audioSource.isPlaying)
        {
            //continue playing
        }
    }

    public void PlayFirstTime()
    {
        if (_audioSource.isPlaying) return;
        // After the first start, later calls leave the music off, even if it was paused.
        if (!primeravez) {
            _audioSource.Play();
            primeravez = true;
        }
        
    }

    public void StopMusic()
    {
        _audioSource.Stop();
    }

    public void PauseMusic()
    {
        _audioSource.Pause();
    }

    public bool isPlaying()
    {
        if (_audioSource.isPlaying)
        {
            //está sonando
            return true;
        }
         else { return false; }

    }
}
