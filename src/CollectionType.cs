/// <summary>
/// Item kinds, matching the type column of the item table; any other type counts as office.
/// </summary>
public enum CollectionType
{
    ROOM = 1,
    OUTSIEDE = 2
}
