using System;
using System.Globalization;

namespace SaveDataType
{
	/// <summary>
	/// Persists one value under one key as invariant text; every set writes through MD5Prefs.
	/// </summary>
	public class mSingle<T>
	{
		private T _data;
		private T _defaultValue;

		private string _key = string.Empty;

		public mSingle (string key)
		{
			_key = key;
		}

		public T data {
			get { return _data; }
			set {
				_data = value;
				MD5Prefs.mSetString (_key, Convert.ToString (value, CultureInfo.InvariantCulture));
			}
		}

		/// <summary>
		/// Stored data wins over the default.
		/// </summary>
		public void load (T defaultValue)
		{
			_defaultValue = defaultValue;
			_data = MD5Prefs.mHasKey (_key) ? (T)standard.parse (MD5Prefs.mGetString (_key), typeof(T)) : defaultValue;
		}

		public void delete ()
		{
			_data = _defaultValue;
			MD5Prefs.mDeleteKey (_key);
		}
	}

	public class boolSingle : mSingle<bool>
	{
		public boolSingle (string key) : base (key)
		{
		}
	}

	public class intSingle : mSingle<int>
	{
		public intSingle (string key) : base (key)
		{
		}
	}

	public class stringSingle : mSingle<string>
	{
		public stringSingle (string key) : base (key)
		{
		}
	}
}
