using UnityEngine;

/// <summary>
/// Version and build number of this build, loaded from Resources/BuildInfo.json.
/// </summary>
public class BuildInfo : ScriptableObject
{
    public string AppVersion;

    public string BuildNumber;
}
