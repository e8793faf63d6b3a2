/// <summary>
/// Translates a key, giving the key back unchanged when it is null, empty or has no text.
/// </summary>
public class TR
{
	public static string _(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return key;
		}
		return TranslationsDataBase.GetText(key) ?? key;
	}
}
