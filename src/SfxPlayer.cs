/*
 * Lets an object play and stop its AudioSource through the SoundManager singleton, which binds it
 * to a channel stored in Channel, where -1 means unbound.
 */
using UnityEngine;

public class SfxPlayer : MonoBehaviour 
{
    /// <summary>
    /// Marks the player so that PauseAllSFX leaves it playing.
    /// </summary>
    public bool IsBGMusic = false;
    protected AudioSource _audio;
    protected int _channel = -1;
    public int Channel
    {
        get { return _channel; }
        set { _channel = value; }
    }
    public void Play()
    {
        if( SoundManager.Instance != null )
        {
            SoundManager.Instance.Play( this );
        }
    }
    public void Stop()
    {
        if( SoundManager.Instance != null )
        {
            SoundManager.Instance.Stop( this );
        }
    }
};
