using UnityEngine;
using System.Collections;

/// <summary>
/// Audio.
/// </summary>
public class Audio : MonoBehaviour {

    /// <summary>
    /// The clip array.
    /// </summary>
    public AudioClip[] clipArray;

    /// <summary>
    /// The source.
    /// </summary>
    public AudioSource source;

    /// <summary>
    /// The seq counter.
    /// </summary>
    private int seqCounter;
		
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {
        // Starting at Length makes the first seqPlay wrap to clip 0.
        seqCounter = clipArray.Length;
    }

    /// <summary>
    /// 
    /// Plays the clip at the current volume.
    /// 
    /// </summary>
    /// <param name="i">The index.</param>
    public void play(int i, float vol)
    {
        if (!SoundsManager.Sounds) return;
        // Plays through the component's own audio source, not the assigned source field. An index
        // outside clipArray throws.
        audio.PlayOneShot(clipArray[i], vol);
    }

    /// <summary>
    /// Loop the specified i and vol.
    /// </summary>
    /// <param name="i">The index.</param>
    public void loop(int i, float vol)
    {
        if (!SoundsManager.Sounds) return;
        // Setting the clip on a source that is already playing does not restart it, because of the
        // isPlaying check below.
        source.clip = clipArray [i];
        source.volume = vol;
        source.loop = true;
        if (!source.isPlaying) {
            source.Play ();
        }
    }

    /// <summary>
    /// Stops the loop.
    /// </summary>
    public void stopLoop()
    {
        source.Stop();
    }

    /// <summary>
    /// Seqs the play.
    /// </summary>
    public void seqPlay(float vol)
    {
        if (!SoundsManager.Sounds) return;
        // Advances before playing so the counter always names the clip last played.
        seqCounter++;
        if (seqCounter >= clipArray.Length) {
            seqCounter = 0;
        }
        audio.PlayOneShot(clipArray[seqCounter],vol);
    }

    /// <summary>
    /// Plays the delayed.
    /// </summary>
    /// <param name="i">The index.</param>
    /// <param name="delay">Delay.</param>
    public void playDelayed(int i, float delay, float vol)
    {
        if (!SoundsManager.Sounds) return;
        source.clip = clipArray[i];
        source.volume = vol;
        source.loop = false;
        // Replaces any clip on source and restarts it after the delay even if it is already
        // playing.
        source.PlayDelayed(delay);
    }

    /// <summary>
    /// Plaies the wait.
    /// </summary>
    /// <param name="time">Time.</param>
    /// <param name="i">The index.</param>
    public void playWait(float time, int i, float vol)
    {
        // Waits, then starts the clip as a loop, not as a one-shot.
        StartCoroutine(playAfter(time, i, vol));
    }

    /// <summary>
    /// Loops the after.
    /// </summary>
    /// <returns>The after.</returns>
    /// <param name="time">Time.</param>
    /// <param name="i">The index.</param>
    private IEnumerator playAfter(float time, int i, float vol)
    {
        yield return new WaitForSeconds(time);
        loop(i, vol);
    }

    /// <summary>
    /// Singles the play.
    /// </summary>
    /// <param name="i">The index.</param>
    public void singlePlay(int i, float vol)
    {
        if (!SoundsManager.Sounds) return;

        source.clip = clipArray[i];
        source.volume = vol;
        source.loop = false;
        // Skipped entirely if source is busy, so the new clip is assigned but not heard until the
        // next Play.
        if (!source.isPlaying) {
            source.Play();
        }
    }

}
