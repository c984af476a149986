using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Audio helper.
/// </summary>
public class AudioHelper : MonoBehaviour {
	
    /// <summary>
    /// The clips.
    /// </summary>
    public AudioClip[] clips;

    /// <summary>
    /// The seq clips.
    /// </summary>
    public AudioClip[] seqClips;

    /// <summary>
    /// Pool of one-shot sources on the camera. It only grows, and idle sources are reused.
    /// </summary>
    private IList<AudioSource> sources = new List<AudioSource>();

    private GameObject mCamera;

    /// <summary>
    /// One lazily created looping source per entry in clips, matched by index.
    /// </summary>
    private AudioSource[] asLoop;

    private int seqBuf;

    void Start()
    {
        // Sources are added to the main camera object, so they follow the listener.
        mCamera = Camera.mainCamera.gameObject;

        asLoop = new AudioSource[clips.Length];

        // Starting at Length makes the first seqPlay wrap to seqClips[0].
        seqBuf = seqClips.Length;
    }

    /// <summary>
    /// Play the specified time.
    /// </summary>
    /// <param name="time">Time.</param>
    public void play(float time) {
        play(time,0);
    }

    /// <summary>
    /// Play the specified time and i.
    /// </summary>
    /// <param name="time">Time.</param>
    /// <param name="i">The index.</param>
    public void play(float time, int i)
    {
        StartCoroutine(playAfter(time, i));
    }

    /// <summary>
    /// Plaies the after.
    /// </summary>
    /// <returns>The after.</returns>
    /// <param name="time">Time.</param>
    /// <param name="i">The index.</param>
    private IEnumerator playAfter(float time, int i)
    {
        yield return new WaitForSeconds(time);
        play(i);
    }

    /// <summary>
    /// Play this instance.
    /// </summary>
    public void play()
    {
        play(0);
    }

    /// <summary>
    /// Play the specified i.
    /// </summary>
    /// <param name="i">The index.</param>
    public void play(int i)
    {
        playClip(clips[i]);
    }

    /// <summary>
    /// Singles the play.
    /// </summary>
    public void singlePlay()
    {
        singlePlay(0);
    }

    //play(0) but if it is playing do not play clip 0
    public void singlePlay(int i)
    {
        // Prevents overlapping copies of the same clip, using only the pooled one-shot sources.
        if (!clipIsPlaying(clips[i]))
        {
            playClip(clips[i]);
        }
    }

    /// <summary>
    /// Loop this instance.
    /// </summary>
    public void loop()
    {
        loop(0);
    }

    /// <summary>
    /// Loop the specified i.
    /// </summary>
    /// <param name="i">The index.</param>
    public void loop(int i)
    {
        // Loops are not started when sounds are off, and one already playing is not stopped here.
        if (!SoundsManager.Sounds)
        {
            return;
        }
        if (asLoop[i] == null)
        {
            // Created on first use and kept, so repeat calls reuse the same source.
            asLoop[i] = mCamera.AddComponent<AudioSource>();
            asLoop[i].clip = clips[i];
            asLoop[i].loop = true;
        }
        if (!asLoop[i].isPlaying)
        {
            asLoop[i].Play();
        }
    }

    /// <summary>
    /// Stops the loop.
    /// </summary>
    public void stopLoop()
    {
        stopLoop(0);
    }

    /// <summary>
    /// Stops the loop.
    /// </summary>
    /// <param name="i">The index.</param>
    public void stopLoop(int i)
    {
        if (asLoop[i] != null)
        {
            asLoop[i].Stop();
        }
    }

    /// <summary>
    /// Seqs the play.
    /// </summary>
    public void seqPlay()
    {
        // Wraps around seqClips. If seqClips is empty, index 0 throws.
        seqBuf ++;
        if(seqBuf >= seqClips.Length)
        {
            seqBuf = 0;
        }
        playClip(seqClips[seqBuf]);
    }

    /// <summary>
    /// Stop this instance.
    /// </summary>
    public void stop()
    {
        stop(0);
    }

    /// <summary>
    /// Stop the specified i.
    /// </summary>
    /// <param name="i">The index.</param>
    public void stop(int i)
    {
        // Stops every pooled one-shot source playing this clip. Loops are not affected.
        foreach (AudioSource wSource in sources)
        {
            if (wSource.clip == clips[i])
            {
                
                wSource.Stop();
            }
        }
    }

    /// <summary>
    /// Plays the clip.
    /// </summary>
    /// <param name="ac">Ac.</param>
    private void playClip(AudioClip ac)
    {
        // get the audiosource, set its clip and play it
        // or create an audiosource, set its clip and play it

        if (!SoundsManager.Sounds)
        {
            return;
        }

        bool isPlayed = false;

        foreach (AudioSource wSource in sources)
        {
            // The first idle source is reused. A new one is added only when all are busy.
            if (!wSource.isPlaying)
            {
                wSource.clip = ac;
                wSource.Play();
                isPlayed = true;
                break;
            }
        }

        if (!isPlayed)
        {
            AudioSource newSource = mCamera.AddComponent<AudioSource>();
            sources.Add(newSource);
            // playOnAwake is set after AddComponent has already run Awake, so it only affects
            // later enables.
            newSource.playOnAwake = false;
            newSource.clip = ac;
            newSource.Play();
        }
    }

    private bool clipIsPlaying(AudioClip ac)
    {
        foreach (AudioSource wSource in sources)
        {
            if (wSource.clip == ac)
            {
                if (wSource.isPlaying)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
