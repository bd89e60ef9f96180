using System.Collections.Generic;

// An analytics event: a name and key/value parameters, sent by FlurryManager.AddEvent through the
// AFlurry plug-in.
public abstract class FlurryEvent
{
    private readonly string _name;
    private readonly List<string> _parameters = new List<string>();

    protected FlurryEvent(string name)
    {
        _name = name;
    }

    public string Name => _name;

    // True for events logged only the first time they happen on this install.
    public virtual bool OnlyOnce => false;

    public void AddParameter(string key, string value)
    {
        _parameters.Add(key);
        _parameters.Add(value);
    }

    public void Send()
    {
        AFlurry.LogEvent(_name, _parameters.ToArray());
    }

    // The range of width step that holds the value, e.g. GetSection(2500, 1000) is "2000-2999".
    public static string GetSection(float value, int step)
    {
        int low = (int)(value / step) * step;
        return low + "-" + (low + step - 1);
    }
}
