using UnityEngine;
using System.Collections;

/// <summary>
/// Delay play sound in cutin.
/// </summary>
public class DelaySoundPlay : MonoBehaviour
{
    /// <summary>
    /// The delayTime.
    /// </summary>
    [SerializeField]
    private float delayTime;

    /// <summary>
    /// The _audioSource.
    /// </summary>
    private AudioSource _audioSource;

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
        // Autoplay is turned off so that only the delayed Play below starts the sound.
        _audioSource.playOnAwake = false;
        StartCoroutine(DelayPlay());
    }

    /// <summary>
    /// Delays the play.
    /// </summary>
    /// <returns>The play.</returns>
    IEnumerator DelayPlay()
    {
        // WaitForSeconds uses scaled time, so a time scale of zero stops the sound from ever
        // playing.
        yield return new WaitForSeconds(delayTime);

        _audioSource.Play();
    }
}
