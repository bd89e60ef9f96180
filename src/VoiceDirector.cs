/*
 * Plays voice lines for game events through the SfxPlayer on the same object. Each public method
 * hands its event's array to PlayVoice, which picks one line at random. A new line interrupts the
 * current one only when its priority number is no higher than that of the line playing, so lower
 * numbers win. The line arrays are public serialized fields, filled in through Unity's editor.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class PlayerLine
{
    public AudioClip line;
    public int priority;
}
public class VoiceDirector : MonoBehaviour
{
    public PlayerLine[] WhenStart;
    public PlayerLine[] AboutToTurnover;
    public PlayerLine[] CollectMore;
    public PlayerLine[] KillMore;
    public PlayerLine[] CrashObstacle;
    public PlayerLine[] UseNitrogen;
    public PlayerLine[] UseShock;
    public PlayerLine[] KillBig;
    public PlayerLine[] Reload;
    public PlayerLine[] OutOfAmmo;
    public PlayerLine[] CarCritical;
    public PlayerLine[] OnCar;
    public PlayerLine[] GetAStar;
    private SfxPlayer player;
    /// <summary>
    /// Holds the priority of the last line started; it matters only while the player is still
    /// playing.
    /// </summary>
    private int playingPriority = 256;
	// Use this for initialization
	void Start ()
	{
	    player = GetComponent<SfxPlayer>();
	}
    void PlayVoice(ref PlayerLine[] lines)
    {
        if (player != null && lines != null && lines.Length > 0)
        {
            var randomLine = lines[UnityEngine.Random.Range(0, lines.Length)];

            // For example, if the playing line has priority 5, a line with priority 3 interrupts
            // it and one with priority 8 is dropped; when nothing is playing, any line plays.
            if (!player.audio.isPlaying || playingPriority >= randomLine.priority)
            {
                // Stopping through SoundManager clears the channel's pause flag before the clip is
                // swapped. The priority is recorded even if SoundManager then declines to play the
                // new clip.
                player.Stop();

                player.audio.clip = randomLine.line;
                player.Play();
                playingPriority = randomLine.priority;
            }
        }

    }
    public void PlayWhenStart()
    {
        PlayVoice(ref WhenStart);
    }
    public void PlayWhenAboutToTurnOver()
    {
        
        PlayVoice(ref AboutToTurnover);
    }
    public void PlayWhenCollectMore()
    {

        PlayVoice(ref CollectMore);
    }
    public void PlayWhenKillMore()
    {

        PlayVoice(ref KillMore);
    }
    public void PlayWhenCrashObstacle()
    {

        PlayVoice(ref CrashObstacle);
    }
    public void PlayWhenUseNitrogen()
    {

        PlayVoice(ref UseNitrogen);
    }
    public void PlayWhenUseShock()
    {

        PlayVoice(ref UseShock);
    }
    public void PlayWhenKillBig()
    {

        PlayVoice(ref KillBig);
    }
    public void PlayWhenReload()
    {

        PlayVoice(ref Reload);
    }
    public void PlayWhenOutOfAmmo()
    {

        PlayVoice(ref OutOfAmmo);
    }
    public void PlayWhenCarCritical()
    {

        PlayVoice(ref CarCritical);
    }
    public void PlayWhenOnCar()
    {

        PlayVoice(ref OnCar);
    }
    public void PlayWhenGetAStar()
    {

        PlayVoice(ref GetAStar);
    }
}
