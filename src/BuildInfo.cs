using UnityEngine;

// Version and build number of this build, loaded from Resources/BuildInfo.json.
public class BuildInfo : ScriptableObject
{
    public string AppVersion;

    public string BuildNumber;
}
