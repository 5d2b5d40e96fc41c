namespace Pango
{
	/// <summary>
	/// Copies the user data of an attribute.
	/// </summary>
	public delegate System.IntPtr AttrDataCopyFunc();

	/// <summary>
	/// Tells whether an attribute is kept: true keeps it.
	/// </summary>
	public delegate bool AttrFilterFunc(Pango.Attribute attribute);
}
