/// <summary>
/// The ground of a tile. None, Unknown and Invalid are one value: the parser gives Unknown for a
/// name it does not know, and the loaders test that result against None, Unknown or Invalid.
/// </summary>
enum OperationObjectBaseType
{
    None = 0,
    Unknown = None,
    Invalid = None,
    Plain,
    Hill,
    Sea
}
