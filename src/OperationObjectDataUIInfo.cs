/// <summary>
/// One stat row for an info or build card: what it shows and its value.
/// </summary>
class OperationObjectDataUIInfo
{
    public OperationObjectDataUIType type;
    public float value;

    public OperationObjectDataUIInfo(OperationObjectDataUIType type, float value)
    {
        this.type = type;
        this.value = value;
    }
}
