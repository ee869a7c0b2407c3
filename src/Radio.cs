using UnityEngine;

/// <summary>
/// RADIO_CLICKED starts the radio, and the next one stops it.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Radio : MonoBehaviour
{
    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        Messenger.AddListener("RADIO_CLICKED", Switch);
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("RADIO_CLICKED", Switch);
    }

    void Switch()
    {
        if (audioSource.isPlaying)
        {
            audioSource.Stop();
        }
        else
        {
            audioSource.Play();
        }
    }
}
