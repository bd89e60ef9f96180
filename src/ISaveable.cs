// A component that SaveUtils stores under its type name and restores onto a new instance.
public interface ISaveable
{
    void Save(SaveObject saveObject, SaveDocument document);

    void Load(SaveObject saveObject, SaveDocument document);
}
