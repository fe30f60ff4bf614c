using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SaveDataType
{
	/// <summary>
	/// Persists a fixed-size array under one key, items as invariant text joined with "#s1#"; every
	/// indexer set saves the whole array.
	/// </summary>
	public class mArray<T>
	{
		private T[] _data;
		private T[] _defaultValue;

		private string _key = string.Empty;

		public mArray (string key, int size)
		{
			_key = key;
			_data = new T[size];
		}

		public T this [int idx] {
			get { return _data [idx]; }
			set {
				_data [idx] = value;

				save ();
			}
		}

		/// <summary>
		/// Stored items win over the defaults; items missing from either keep default(T).
		/// </summary>
		public void load (T[] defaultValue = null)
		{
			_defaultValue = new T[_data.Length];
			if (defaultValue != null)
				Array.Copy (defaultValue, _defaultValue, Math.Min (defaultValue.Length, _data.Length));

			Array.Copy (_defaultValue, _data, _data.Length);

			if (MD5Prefs.mHasKey (_key)) {
				string[] strs = Regex.Split (MD5Prefs.mGetString (_key), "#s1#");
				for (int i = 0; i < strs.Length && i < _data.Length; i++)
					_data [i] = (T)standard.parse (strs [i], typeof(T));
			}
		}

		private void save ()
		{
			string[] strs = new string[_data.Length];
			for (int i = 0; i < _data.Length; i++)
				strs [i] = Convert.ToString (_data [i], CultureInfo.InvariantCulture);

			MD5Prefs.mSetString (_key, string.Join ("#s1#", strs));
		}

		public void delete ()
		{
			Array.Copy (_defaultValue, _data, _data.Length);
			MD5Prefs.mDeleteKey (_key);
		}
	}

	public class boolArray : mArray<bool>
	{
		public boolArray (string key, int size) : base (key, size)
		{
		}
	}

	public class stringArray : mArray<string>
	{
		public stringArray (string key, int size) : base (key, size)
		{
		}
	}

	/// <summary>
	/// Like scores by boy index.
	/// </summary>
	public class likeScoreArray : mArray<int>
	{
		public likeScoreArray (string key, int size) : base (key, size)
		{
		}

		/// <summary>
		/// Adds without clamping and saves.
		/// </summary>
		public void addPoint (int idx, int pts)
		{
			this [idx] += pts;
		}
	}
}
