namespace mClass
{
	/// <summary>
	/// A table row holding one text.
	/// </summary>
	public class SingleString
	{
		public string ment = string.Empty;
	}
}
