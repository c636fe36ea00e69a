/// <summary>
/// DataInfo carries a single integer identifier set through its constructor, copy constructor or
/// setter; SizeAndValue pairs a field's byte width with its text value and target type.
/// </summary>
public class DataInfo
{
    private int infoName;

    public DataInfo(int name)
    {
        infoName = name;
    }

    public DataInfo(DataInfo info)
    {
        infoName = info.infoName;
    }

    public int GetDataName()
    {
        return infoName;
    }

    public void SetDataName(int name)
    {
        infoName = name;
    }
}

public class SizeAndValue
{
    public int size;
    public string value;
    public System.Type type;

    public SizeAndValue(int size, string value, System.Type type)
    {
        this.size = size;
        this.value = value;
        this.type = type;
    }
}
