/*
 * Plays the scan-confirmed clip through this object's AudioSource via a static call, using
 * whichever instance last ran Awake.
 */
using UnityEngine;

public class SoundEffectPlayer : MonoBehaviour {
    public AudioClip ScanConfirmed;

    // Internal details, a reference to our audioSource component
    private AudioSource audioSource;

    // singleton
    private static SoundEffectPlayer instance;

    void Awake() {
        instance = this;
    }
    void Start () {
        this.audioSource = GetComponent<AudioSource> ();
    }

    /// <summary>
    /// Needs Awake and Start to have run first, since they assign instance and audioSource.
    /// </summary>
    public static void PlayScanConfirmed() {
        instance.audioSource.clip = instance.ScanConfirmed;
        instance.audioSource.Play ();
    }
}
