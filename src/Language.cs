namespace Pango
{
	/// <summary>
	/// One of Pango's interned language tags.
	/// </summary>
	public sealed class Language
	{
		public Pango.Internal.LanguageHandle Handle { get; }

		public Language(Pango.Internal.LanguageHandle handle)
		{
			Handle = handle;
		}
	}
}
