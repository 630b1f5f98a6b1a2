/*
 * Holds an AudioMixerGroup reference set in the Inspector.
 */
using UnityEngine;
using UnityEngine.Audio;
public class AudioMixers : MonoBehaviour {
    public AudioMixerGroup mixer;
}
