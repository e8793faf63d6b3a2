public class TR
{
	/// <summary>
	/// The current language's text of key, or the key itself where there is none.
	/// </summary>
	public static string _(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return key;
		}
		return TranslationsDataBase.GetText(key) ?? key;
	}
}
