// Stand-in for the cloud-storage plug-in's FileData (not the real plug-in).
/// <summary>A cloud file lookup or load result.</summary>
public class FileData
{
    public string Path { get; private set; }
    public bool Exists { get; private set; }
    /// <summary>The file's bytes after a load (null when it could not be read).</summary>
    public byte[] Data { get; private set; }

    public FileData(string path, bool exists, byte[] data)
    {
        Path = path;
        Exists = exists;
        Data = data;
    }
}
