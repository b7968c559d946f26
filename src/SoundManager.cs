using UnityEngine;

/// <summary>
/// Five sound layers, each an AudioSource; layer 0 is the music.
/// </summary>
public class SoundManager : SingletonMono<SoundManager>
{
    AudioSource[] layers = new AudioSource[5];

    private void Awake()
    {
        for (int i = 0; i < layers.Length; i++)
        {
            GameObject layer = new GameObject("layer" + i, typeof(AudioSource));
            layer.transform.parent = transform;
            layers[i] = layer.GetComponent<AudioSource>();
        }
    }

    /// <summary>
    /// Applies the stored volume as soon as the game starts.
    /// </summary>
    protected override void Start()
    {
        SingletonMono<ConfigControl>.instance.UpdateVolume();
    }

    /// <summary>
    /// Loops Resources/Sound/&lt;name&gt; on layer 0.
    /// </summary>
    public void PlayMusic(string name)
    {
        layers[0].clip = Resources.Load<AudioClip>("Sound/" + name);
        layers[0].loop = true;
        layers[0].Play();
    }

    public void SetVolumeByLayer(int layer, float volume)
    {
        layers[layer].volume = volume;
    }

    public void SetPitchByLayer(int layer, float pitch)
    {
        layers[layer].pitch = pitch;
    }
}
