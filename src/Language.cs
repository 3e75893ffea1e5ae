/// <summary>
/// The language the words table is read in.
/// </summary>
public enum Language
{
    en,
    ch
}
