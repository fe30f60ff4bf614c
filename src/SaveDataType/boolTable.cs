using System.Text;
using System.Text.RegularExpressions;

namespace SaveDataType
{
	/// <summary>
	/// A rows x cols bool table under one key: rows joined by "#s2#", cells by "#s1#", as in
	/// stringJaggedArray. Every cell set saves the whole table.
	/// </summary>
	public class boolTable
	{
		private bool[,] _data;

		private string _key = string.Empty;

		public boolTable (string key, int rows, int cols)
		{
			_key = key;
			_data = new bool[rows, cols];
		}

		public bool this [int row, int col] {
			set {
				_data [row, col] = value;

				save ();
			}
			get { return _data [row, col]; }
		}

		/// <summary>
		/// Stored cells; the others stay false.
		/// </summary>
		public void load ()
		{
			if (MD5Prefs.mHasKey (_key)) {
				string[] rows = Regex.Split (MD5Prefs.mGetString (_key), "#s2#");
				for (int i = 0; i < rows.Length && i < _data.GetLength (0); i++) {
					string[] cells = Regex.Split (rows [i], "#s1#");
					for (int j = 0; j < cells.Length && j < _data.GetLength (1); j++)
						_data [i, j] = bool.Parse (cells [j]);
				}
			}
		}

		private void save ()
		{
			var table = new StringBuilder ();

			for (int i = 0; i < _data.GetLength (0); i++) {
				if (i > 0)
					table.Append ("#s2#");
				for (int j = 0; j < _data.GetLength (1); j++) {
					if (j > 0)
						table.Append ("#s1#");
					table.Append (_data [i, j]);
				}
			}

			MD5Prefs.mSetString (_key, table.ToString ());
		}
	}
}
