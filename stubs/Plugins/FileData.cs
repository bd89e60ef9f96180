// Stand-in for the cloud-storage plug-in's FileData (not the real plug-in).
public class FileData
{
    public string Path { get; private set; }
    public bool Exists { get; private set; }
    public byte[] Data { get; private set; }

    public FileData(string path, bool exists, byte[] data)
    {
        Path = path;
        Exists = exists;
        Data = data;
    }
}
