/// <summary>
/// What searching a piece of furniture found.
/// </summary>
public enum ObjType
{
    empty,
    key,
    money
}
