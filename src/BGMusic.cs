/*
 * Streams one background track at a time from the StreamingAssets folder as OGG Vorbis into this
 * object's AudioSource. The public Play methods set looping and start the StreamPlay coroutine,
 * but only while sound is enabled in SettingsManager. StreamPlay, Update and those methods share
 * three fields: the loading flag, the name being loaded and the name now loaded. Only one load
 * runs at a time, and a later request overwrites the pending name. Update picks a new track from
 * the game state whenever nothing is playing, and Start registers this object as the instance and
 * begins the main menu track.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class BGMusic : MonoBehaviour 
{
    public string[] _actionPlaseBGMusics;
    public string _resultBGMusic;
    public string _mainMenuBGMusic;
    public string _launchBGMusic;
    private bool _isLoading = false;

    private string _currentMusicName;
    private string _loadingMusicName;

    private static BGMusic _instance = null;

    /// <summary>
    /// Falls back to a scene search when accessed before Start has assigned the instance.
    /// </summary>
    public static BGMusic Instance
    {
        get 
        {
            if(_instance == null )
                _instance = FindObjectOfType( typeof( BGMusic ) ) as BGMusic;
            return _instance;
        }
    }

	void Start () 
    {
        _instance = this;
        PlayOnMainMenu();
    }

    private IEnumerator StreamPlay( string musicName )
    {
        string filePath = System.IO.Path.Combine( Application.streamingAssetsPath, musicName );

        // A repeat request for the loaded track replays the existing clip without reloading it.
        if( musicName == _currentMusicName )
        {
            audio.Play();
            yield break;
        }

        // This is recorded before the loading check, so a request made during a load replaces the
        // pending one. The running load then plays its clip only if it is still the newest
        // request, and otherwise loads the newest.
        _loadingMusicName = musicName;
        if( _isLoading )
            yield break;

        // The previous clip is destroyed to free it before the next one loads; clearing the
        // current name makes a later request for it load the file again.
        Debug.Log( _currentMusicName + " stopped." );
        audio.Stop();
        Destroy( audio.clip );
        audio.clip = null;
        _currentMusicName = null;

        _isLoading = true;

        using ( var www = new WWW( filePath ) )
        {
            // The arguments ask for a 2D clip that streams, so it can start before the whole file
            // is read.
            audio.clip = www.GetAudioClip( false, true, AudioType.OGGVORBIS );

            while ( !audio.clip.isReadyToPlay && www.error == null )
            {
                Debug.Log( "Music " + filePath + " not ready." );
                // Polls five times a second until the stream can start or the file fails.
                yield return new WaitForSeconds( 0.2f );
            }

            // Cleared before the else branch, so the restarted coroutine is not turned away by the
            // loading check.
            _isLoading = false;

            if( _loadingMusicName == musicName )
            {
                audio.Play();
                _currentMusicName = musicName;
            }
            else
            {
                // For example, a main menu load is running and PlayOnResultMenu is called; when
                // the menu clip is ready it is not played, and this call destroys it and loads the
                // result track.
                StartCoroutine( StreamPlay( _loadingMusicName ) );
            }

            Debug.Log( "Playing music " + filePath );
        }

        yield return null;
    }

    public void PlayOnTrailerLaunch()
    {
        if( SettingsManager.Instance.SoundEnabled )
        {
            // Non-looping tracks end on their own, and Update then chooses the next one.
            audio.loop = false;
            StartCoroutine( StreamPlay( _launchBGMusic ) );
        }
    }

    public void PlayRandom()
    {
        if( SettingsManager.Instance.SoundEnabled )
        {
            audio.loop = false;
            // The integer Random.Range excludes its upper bound, so every index from 0 to Length -
            // 1 can be picked.
            StartCoroutine( StreamPlay( _actionPlaseBGMusics[ Random.Range( 0, _actionPlaseBGMusics.Length ) ] ) );
        }
    }

    public void PlayOnResultMenu()
    {
        if( SettingsManager.Instance.SoundEnabled )
        {
            audio.loop = true;
            StartCoroutine( StreamPlay( _resultBGMusic ) );
        }
    }

    public void PlayOnMainMenu()
    {
        if( SettingsManager.Instance.SoundEnabled )
        {
            audio.loop = true;
            StartCoroutine( StreamPlay( _mainMenuBGMusic ) );
        }
    }

    /// <summary>
    /// The clip is kept, but Update restarts music at the next five-second mark while nothing plays
    /// and sound is enabled.
    /// </summary>
    public void StopBGMusic()
    {
        audio.Stop();
    }

    public void ResumeBGMusic()
    {
        audio.Play();
    }

	public void Update () 
    {
        // The modulo holds for the whole second, e.g. from 10.0 to 10.99, so checks run every
        // frame of every fifth real-time second, unaffected by timeScale.
        if( !audio.isPlaying && Mathf.FloorToInt( Time.realtimeSinceStartup ) % 5 == 0 && !_isLoading )
        {
            if( Game.Instance.gameState == Game.GameState.GS_Lose )
            {
                PlayOnResultMenu();
            }
            else if( Game.Instance.gameState == Game.GameState.GS_MainMenu )
            {
                PlayOnMainMenu();
            }
            else
            {
                PlayRandom();
            }
        }
	}
}
