using UnityEngine;

// Walks a level pattern (entries sorted by distance) that repeats every loopLength units, handing
// out the entries that come within reach ahead of the player.
public class PatternLoopManager
{
    public static Transform PlayerTrans;

    private readonly float[] _distances;

    private readonly float _loopLength;

    private int _next;

    private int _loop;

    public PatternLoopManager(float[] distances, float loopLength)
    {
        _distances = distances ?? new float[0];
        _loopLength = loopLength;
    }

    public void Reset()
    {
        _next = 0;
        _loop = 0;
    }

    // The next entry whose (looped) distance is below limit: its index and distance.
    public bool Next(float limit, out int index, out float distance)
    {
        index = -1;
        distance = 0f;
        if (_distances.Length == 0)
        {
            return false;
        }
        if (_next >= _distances.Length)
        {
            if (_loopLength <= 0f)
            {
                return false;
            }
            _next = 0;
            _loop++;
        }
        float d = _distances[_next] + _loop * _loopLength;
        if (d >= limit)
        {
            return false;
        }
        index = _next;
        distance = d;
        _next++;
        return true;
    }
}
