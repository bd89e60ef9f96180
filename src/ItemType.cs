// An item id as an analytics parameter.
public class ItemType
{
    private readonly string _id;

    public ItemType(string id)
    {
        _id = id;
    }

    public string GetKeyString()
    {
        return "item";
    }

    public string GetValueString()
    {
        return _id;
    }
}
