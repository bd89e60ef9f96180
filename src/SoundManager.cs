/*
 * Keeps one persistent manager that shares a fixed number of channels among SfxPlayers. Each slot
 * in playingArray holds at most one player, and the player records its slot in Channel, so a bound
 * player is sent straight to its slot. An unbound player takes the first empty slot or the last
 * idle slot; failing both, it may evict a playing one. The pauseState array records which channels
 * StopAll or PauseAllSFX halted, so that Resume restarts them.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    private static SoundManager _instance = null;
    public static SoundManager Instance
    {
        get
        {
            return _instance;
        }
    }
	void Awake() 
	{
        // The second test catches a Unity object that has been destroyed but is still referenced.
        // The arrays are sized here, so changing channels later has no effect.
        if( _instance == null || !_instance )
        {
            _instance = this;
            playingArray = new SfxPlayer[channels];
            pauseState = new bool[channels];
            for( int i = 0; i < channels; ++i )
            {
                playingArray[ i ] = null;
                pauseState[ i ] = false;
            }
        }
        // The call applies to the registered instance, not necessarily to the object running this
        // Awake.
        DontDestroyOnLoad( _instance );
	}
    void OnDestroy()
    {
        if( _instance == this )
        {
            _instance = null;
        }
    }
    public void Stop( SfxPlayer player )
    {
        if( player == null || player.audio == null )
            return ;
        player.audio.Stop();
        if( player.Channel >= 0 )
        {
            // Clearing the flag keeps Resume from restarting a sound stopped on purpose; the
            // player stays bound to its channel.
            pauseState[ player.Channel ] = false;
        }
    }
    public void Play( SfxPlayer player )
    {
        if( !SettingsManager.Instance.SoundEnabled )
            return ;
        int channel = player.Channel;
        if( channel < 0 )
        {
            int candidate = 0;
            //find an idel channel or a lower priority one
            for( channel = 0; channel < channels; ++channel )
            {
                // The first empty slot ends the search, leaving channel below channels so it is
                // used directly.
                if( playingArray[ channel ] == null )
                    break;
                if( !playingArray[ channel ].audio.isPlaying )
                {
                    candidate = channel;
                }
                else if( playingArray[ candidate ].audio.isPlaying && playingArray[ channel ].audio.priority > playingArray[ candidate ].audio.priority )
                {
                    candidate = channel;
                }
            }

            //if no idle, check if should replace
            if( channel == channels )
            {
                //if lower than all the playing array, replace
                if( playingArray[ candidate ].audio.priority >= player.audio.priority )
                {
                    // The evicted player is unbound so that its next Play searches for a slot
                    // again.
                    playingArray[ candidate ].Channel = -1;
                    if( playingArray[ candidate ].audio.isPlaying )
                    {
                        playingArray[ candidate ].audio.Stop();
                    }
                    channel = candidate;
                }
                else
                {
                    return ;
                }
            }
            //banding
            player.Channel = channel;
            playingArray[ channel ] = player;
        }
        Play( channel );
    }
    protected void Play( int channel )
    {
        if ( !SettingsManager.Instance.SoundEnabled )
            return ;

        //else play
        if( playingArray[ channel ] != null ) {
            // A channel that is already playing is stopped first, so Play always starts the clip
            // from the beginning.
            if( playingArray[ channel ].audio.isPlaying )
            {
                playingArray[ channel ].audio.Stop();
            }
            playingArray[ channel ].audio.Play();
        }
    }
    public void StopAll()
    {
        for( int i = 0; i < playingArray.Length; ++i )
        {
            pauseState[ i ] = false;
            if( playingArray[ i ] && playingArray[ i ].audio.isPlaying )
            {
                playingArray[ i ].audio.Stop();
                // Stopped sources are flagged so that Resume plays them again.
                pauseState[ i ] = true;
            }
        }
    }
    public void PauseAllSFX()
    {
        for( int i = 0; i < playingArray.Length; ++i )
        {
            // Flags are reset for every slot, so a background music slot loses any mark set by an
            // earlier StopAll.
            pauseState[ i ] = false;
            if( playingArray[ i ] && playingArray[ i ].audio.isPlaying && !playingArray[ i ].IsBGMusic )
            {
                playingArray[ i ].audio.Pause();
                pauseState[ i ] = true;
            }
        }
    }
    public void Resume()
    {
        for( int i = 0; i < playingArray.Length; ++i )
        {
            if( pauseState[ i ] && playingArray[ i ] != null ) {
                playingArray[ i ].audio.Play();
            }
            pauseState[ i ] = false;
        }
    }
    /// <summary>
    /// Read only in Awake to size the channel arrays.
    /// </summary>
    public int channels = 20;
    protected SfxPlayer[] playingArray;
    protected bool[] pauseState;
}
