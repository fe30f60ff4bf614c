namespace mClass
{
	/// <summary>
	/// One row of a date select table: the popup's two texts.
	/// </summary>
	public class DateSelect
	{
		public string ment = string.Empty;
		public string text = string.Empty;
	}
}
