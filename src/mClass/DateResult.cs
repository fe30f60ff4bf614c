namespace mClass
{
	/// <summary>
	/// One row of a date or festival result table: the boy, the texts of the result popup and the
	/// like points it adds.
	/// </summary>
	public class DateResult
	{
		public int bIdx;
		public string ment = string.Empty;
		public string message = string.Empty;
		public string title = string.Empty;
		public int likePoint;
	}
}
