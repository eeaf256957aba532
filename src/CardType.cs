/// <summary>
/// The card groups. The six groups are the values 0..5, since the parser and the per-group
/// counts walk those values and the card UI's tabs are in this order; Unknown lies outside them.
/// </summary>
enum CardType
{
    Power = 0,
    Traffic,
    Office,
    Water,
    Environment,
    Garbage,
    Unknown = -1
}
