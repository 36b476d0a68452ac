// Stand-in for CRI ADX's CriAtomSource and CriAtomExPlayer (sound middleware, a sound device): it keeps
// its state and prints one line on each Play, Stop and Pause, so that what sounds shows in the output.
using UnityEngine;

public class CriAtomSource : MonoBehaviour
{
    public float volume = 1f;
    public bool loop;
    public bool playing, paused;
    public CriAtomExPlayer player = new CriAtomExPlayer();

    public void Play()
    {
        // Returns nothing here, unlike CRI ADX, whose Play returns a playback handle.
        playing = true;
        paused = false;
        Debug.Log("[CRI] Play " + name + " volume " + volume);
    }

    public void Stop()
    {
        playing = false;
        paused = false;
        Debug.Log("[CRI] Stop " + name + " volume " + volume);
    }

    public void Pause(bool sw)
    {
        paused = sw;
        Debug.Log("[CRI] Pause(" + sw + ") " + name + " volume " + volume);
    }
}

// The fader and envelope only shape the sound, which this stand-in does not make.
public class CriAtomExPlayer
{
    public void AttachFader()
    {
    }

    public void ResetFaderParameters()
    {
    }

    public void SetEnvelopeAttackTime(float time)
    {
    }

    public void SetEnvelopeReleaseTime(float time)
    {
    }
}
