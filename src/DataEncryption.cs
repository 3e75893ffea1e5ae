/// <summary>
/// The models shipped here are not ciphered, so their text is handed back as it is.
/// </summary>
public class DataEncryption
{
    public static string Decipher(string text)
    {
        return text;
    }
}
