/*
 * A persistent audio singleton. Awake gives every configured Sound its own AudioSource and adds
 * one extra source for background songs. Play looks up a sound by name, and Update moves to the
 * next song, wrapping to the first, whenever the song source stops.
 */
using UnityEngine.Audio;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public Sound[] sounds;
    public AudioClip[] songs;

    private AudioSource songSource;
    public float songVol;

    private int currentSong;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Removes only this component from the duplicate; its GameObject, already marked
            // DontDestroyOnLoad, stays.
            Destroy(this);
            return;
        }

        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;

            if (s.playOnAwake)
            {
                s.source.Play();
            }


        }
        songSource = gameObject.AddComponent<AudioSource>();
        songSource.volume = songVol;
    }

    public void Play(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);

        s.source.Play();
    }

    void Update()
    {
        if (songSource.isPlaying == false)
        {
            // currentSong starts at 0 and is incremented before playing, so with 3 songs the order
            // is 1, 2, 0, 1.
            currentSong = currentSong + 1;
            if (currentSong >= songs.Length)
            {
                currentSong = 0;
            }

            songSource.clip = songs[currentSong];
            songSource.Play();

        }
    }
}
