/*
 * Persistent containers stored in PlayerPrefs through MD5Prefs, which hashes keys and encrypts
 * values. stringSingleList keeps a list of strings, mClass holds the public fields of one object,
 * mClassTable holds a string-keyed table of such objects, and mByteClass holds one object as
 * XmlSerializer text. Each container is built with a storage key, is filled by load, and writes
 * its whole content back on most changes. The text formats join parts with "#s1#", "#s2#" and
 * "#s3#", so stored strings must not contain those markers.
 */
using System;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.IO;

namespace SaveDataType
{
	public class stringSingleList
	{
		private List<string> _data;
		/// <summary>
		/// Defaults passed to load are kept here so that clear can restore them.
		/// </summary>
		private string[] _defaultValue;
		
		private string _key = string.Empty;
		
		public stringSingleList (string key)
		{
			_key = key;
			_data = new List<string> ();
		}
		
		/// <summary>
		/// Duplicates are ignored, and each new item rewrites the entire list. RemoveItem and clear
		/// change memory only, so their effect is stored at the next addItem.
		/// </summary>
		public void addItem (string item)
		{
			if (!ContainsItem (item)) {
				_data.Add (item);
	
				saveList ();
			}
		}
		
		public void RemoveItem (string item)
		{
			if (ContainsItem (item))
				_data.Remove (item);
		}
		
		public bool ContainsItem (string item)
		{
			return _data.Contains (item);
		}
		
		public void clear ()
		{
			_data.Clear ();
			
			if (_defaultValue != null) {
				for (int i = 0; i < _defaultValue.Length; i++) {
					_data.Add (_defaultValue [i]);
				}
			}
		}
		
		public void delete ()
		{
			clear ();
			
			MD5Prefs.mDeleteKey (_key);
		}
	
		/// <summary>
		/// Saved data takes priority: defaults fill the list only when nothing is stored, and a
		/// stored empty string loads as an empty list.
		/// </summary>
		public void load (string[] defaultValue = null)
		{
			_data.Clear ();
			
			if (defaultValue != null) {
				_defaultValue = new string[defaultValue.Length];
				
				for (int i = 0; i < defaultValue.Length; i++) {
					_defaultValue [i] = defaultValue [i];
				}
			}
			
			if (MD5Prefs.mHasKey (_key)) {			
				string singleData = MD5Prefs.mGetString (_key);
				Debug.Log (_key);
				Debug.Log (singleData);
				if (singleData != string.Empty) {
					// Reverses saveList; ["a","b"] was saved as "a#s1#b".
					string[] strs = Regex.Split (singleData, "#s1#");
					for (int i = 0; i < strs.Length; i++) {
						_data.Add (strs [i]);
					}
				}	
			} else if (_defaultValue != null) {
				for (int i = 0; i < _defaultValue.Length; i++) {
					_data.Add (_defaultValue [i]);
				}
			}
		}

		private void saveList ()
		{
			var datalist = new StringBuilder ();
			var data = string.Empty;
			
			for (int i = 0; i < _data.Count; i++) {
				datalist.Append (_data [i]);
				if (i < _data.Count - 1)
					datalist.Append ("#s1#");
			}
			
			data = datalist.ToString ();
			
			MD5Prefs.mSetString (_key, data);			
		}
	}
	
	/// <summary>
	/// Stores one T as name/value pairs of its public fields; for example, fields a=1 and b=x save
	/// as "a#s1#1#s2#b#s1#x". Every field value must be non-null, because ToString is called on it.
	/// </summary>
	public class mClass<T>
		where T : class,new()
	{
		private T _data;
		private T _defaultValue;

		private FieldInfo[] _field;

		private string  _key = string.Empty;
		
		public mClass (string key)
		{
			_key = key;
			_data = new T ();
			_field = typeof(T).GetFields ();
		}
		
		public T getClass ()
		{
			return _data;
		}
		
		public void setClass (T data)
		{
			_data = data;

			save ();
		}
		
		private void save ()
		{
			var datalist = new StringBuilder ();

			for (int i = 0; i < _field.Length; i++) {
				if (i > 0)
					datalist.Append ("#s2#");
				
				datalist.Append (_field [i].Name);
				datalist.Append ("#s1#");
				datalist.Append (_field [i].GetValue (_data).ToString ());
			}

			var data = datalist.ToString ();

			MD5Prefs.mSetString (_key, data);			
		}
		
		public void load (T defaultValue = null)
		{
			_defaultValue = defaultValue;
			
			if (MD5Prefs.mHasKey (_key)) {
				
				var data = MD5Prefs.mGetString (_key);

				if (data != string.Empty) {
					string[] strs = Regex.Split (data, "#s2#");
					for (int j = 0; j < strs.Length; j++) {
						
						var valData = Regex.Split (strs [j], "#s1#");

						// Stored pairs are matched to fields by name. Pairs for renamed or removed
						// fields are skipped, and fields missing from storage keep their current
						// values.
						for (int i = 0; i < _field.Length; i++) {
							if(valData[0] == _field[i].Name)
								standard.SetValue<T>(_data,valData[1],null,_field[i]);
						}
					}
				}
			} else {
				// With no stored key the default replaces the data, so getClass returns null if
				// load was called without a default.
				_data = _defaultValue;
			}
		}
		
		public void delete ()
		{
			_data = _defaultValue;
			MD5Prefs.mDeleteKey (_key);
		}
	}
	
	/// <summary>
	/// Stores a table under two prefs entries: the records joined by "#s3#" under the key, and the
	/// table keys joined by "#s1#" under the key plus "key". On load the two lists are paired by
	/// position.
	/// </summary>
	public class mClassTable<T>
	where T : class,new()
	{
		private Dictionary<string, T> _data;
		private FieldInfo[] _field;
		
		private string  _key = string.Empty;
		
		public mClassTable (string key)
		{
			_key = key;
			_data = new Dictionary<string, T> ();
			_field = typeof(T).GetFields ();
		}
		
		public T this[string dataKey]
		{
			get
			{ 
				if(_data.ContainsKey(dataKey))
				{
					return _data[dataKey];
				}
				else
					return null;
			}
			set
			{
				if (_data.ContainsKey (dataKey))
					_data [dataKey] = value;
				else
					_data.Add (dataKey, value);
				
				save ();
			}
			
		}
		
		public void addItem (string dataKey, T item)
		{
			// Add throws on an existing key, whereas the indexer setter replaces the entry.
			_data.Add (dataKey, item);
			
			save ();
		}
		
		public void removeItem (string dataKey)
		{
			_data.Remove (dataKey);
			
			save ();
		}
		
		public bool containItem (string dataKey)
		{
			return _data.ContainsKey (dataKey);
		}


		private void save ()
		{	
			// An emptied table deletes its stored record instead of writing empty strings.
			if (_data.Count == 0) {
				delete ();
				return;
			}
			var propertyKeys = new StringBuilder ();
			var datalist = new StringBuilder ();
			
			// Entries x (a=1) and y (a=2) produce the records "a#s1#1#s3#a#s1#2" and the keys
			// "x#s1#y". A separator is written before each item, and the leading one is trimmed
			// below.
			foreach(string key in _data.Keys)
			{	
				propertyKeys.Append ("#s1#");
				propertyKeys.Append (key);
				
				datalist.Append ("#s3#");
				for (int i = 0; i < _field.Length; i++) {
					if (i > 0)
						datalist.Append ("#s2#");
					
					datalist.Append (_field [i].Name);
					datalist.Append ("#s1#");
					datalist.Append (_field [i].GetValue (_data [key]).ToString ());
				}
			}
			
			if (propertyKeys.Length > 0)
				propertyKeys.Remove (0, "#s1#".Length);
			
			if (datalist.Length > 0)
				datalist.Remove (0, "#s3#".Length);

			var data = datalist.ToString ();
			MD5Prefs.mSetString (_key, data);
			MD5Prefs.mSetString (_key + "key", propertyKeys.ToString ());
		}
		
		public void load ()
		{
			_data.Clear ();
			
			if (MD5Prefs.mHasKey (_key)) {
				string data = MD5Prefs.mGetString (_key + "key");
				var keyOfProperty = Regex.Split (data, "#s1#");

				var strings = MD5Prefs.mGetString (_key);
				if (strings != string.Empty) {
					var valsOfProperties = Regex.Split (strings, "#s3#");
					for (int i = 0; i < valsOfProperties.Length; i++) {
						var valsOfProperty = Regex.Split (valsOfProperties [i], "#s2#");
						var val = new T ();

						for (int j = 0; j < valsOfProperty.Length; j++) {

							var datas = Regex.Split (valsOfProperty [j], "#s1#");
							for (int k = 0; k < _field.Length; k++) {
								if (datas [0] == _field [k].Name)
									standard.SetValue<T> (val, datas [1], null, _field [k]);
							}
						}
						// The i-th record is stored under the i-th saved key, which holds because
						// save wrote both lists in the same enumeration order.
						_data.Add (keyOfProperty [i], val);
					}
				}
			}	
		}
		
		public void delete ()
		{
			_data.Clear ();
			MD5Prefs.mDeleteKey (_key);
		}
	}
	
	/// <summary>
	/// Keeps one T as the UTF-8 text of its XmlSerializer output, so only what XmlSerializer can
	/// handle is stored: public members of a type with a parameterless constructor.
	/// </summary>
	public class mByteClass<T>
	where T : class,new()
		{
			private T _data;
			private T _defaultValue;
			
			private FieldInfo[] _field;
			
			private string  _key = string.Empty;
			
			public mByteClass (string key)
			{
				_key = key;
				_data = new T ();
				_field = typeof(T).GetFields ();
			}
			
			public T getClass ()
			{
				
				return _data;
			}
			
			public void setClass (T data)
			{
				_data = data;
				
				save ();
			}
			
			private void save ()
			{
				byte[] objbytes = ToByteArray (_data);
				string result = ByteToString(objbytes);

				MD5Prefs.mSetString (_key, result);			
			}
			
			public void load (T defaultValue = null)
			{
				_defaultValue = defaultValue;
				
				if (MD5Prefs.mHasKey (_key)) {
					var data = MD5Prefs.mGetString (_key);
					
					if (data != string.Empty) {
						byte[] arr = StringToByte(data);
						_data = ToObject (arr) as T;
					}
				} else {
					_data = _defaultValue;
				}
			}
			
			public void delete ()
			{
				_data = _defaultValue;
				MD5Prefs.mDeleteKey (_key);
			}




			private byte[] ToByteArray(object source)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				using( MemoryStream stream = new MemoryStream() )
				{
					serializer.Serialize(stream, source);
					return stream.ToArray();
				}
			}
			
			private object ToObject(byte[] byteArray)
			{
				XmlSerializer serializer = new XmlSerializer(typeof(T));
				XmlReaderSettings settings = new XmlReaderSettings();
				// A null XmlResolver stops the reader from fetching external DTDs or entities
				// while it reads the stored text.
				settings.XmlResolver = null;
				using( MemoryStream stream = new MemoryStream(byteArray) )
				using( XmlReader reader = XmlReader.Create(stream, settings) )
				{
					return serializer.Deserialize(reader);
				}
			}





			private string ByteToString(byte[] strByte)
			{
				string str = Encoding.UTF8.GetString(strByte);
				return str;
			}
			
			private byte[] StringToByte(string str)
			{
				byte[] result = Encoding.UTF8.GetBytes(str);
				return result;
			}
			
		}
	/// <summary>
	/// Storage layer for the classes above: each key is replaced by its MD5 hash, and each value,
	/// numbers included, is stored as an encrypted string.
	/// </summary>
	public class MD5Prefs : MonoBehaviour
	{
		
		static string MD5HashFunc (string str)
		{
			StringBuilder data = new StringBuilder ();
			
			// Keys are hashed from ASCII bytes, where non-ASCII characters become '?', so keys
			// that differ only in such characters collide. The hash is written as 32 uppercase hex
			// digits.
			byte[] bytes = System.Text.Encoding.ASCII.GetBytes (str);
			
			byte[] hashBytes = new System.Security.Cryptography.MD5CryptoServiceProvider ().ComputeHash (bytes);
			
			for (int i = 0; i < hashBytes.Length; i++) {
				data.Append (hashBytes [i].ToString ("X2"));
			}
	
			return data.ToString ();
		}
	
		
		public static void mSetString (string key, string value)
		{
			var mKey = MD5HashFunc (key);
			var mValue = AES256Cipher.AES_encrypt (value);
			
			PlayerPrefs.SetString (mKey, mValue);	
		}
		
		public static string mGetString (string key)
		{
			var mKey = MD5HashFunc (key);
			var mValue = PlayerPrefs.GetString (mKey);
			string result = AES256Cipher.AES_decrypt(mValue);
			
			return result;
		}
		
		public static void mSetInt (string key, int value)
		{
			var mKey = MD5HashFunc (key);
			var mValue = AES256Cipher.AES_encrypt (value.ToString ());
			
			PlayerPrefs.SetString (mKey, mValue);		
		}
		
		public static int mGetInt (string key)
		{
			var mKey = MD5HashFunc (key);
			var mValue = PlayerPrefs.GetString (mKey);
			// The decrypted text must parse as an int, so the key must hold a value written by
			// mSetInt.
			int result = int.Parse(AES256Cipher.AES_decrypt(mValue));
			
			return result;
		}
		
		public static void mSetFloat (string key, float value)
		{
			var mKey = MD5HashFunc (key);
			
			var mValue = AES256Cipher.AES_encrypt (value.ToString ());
			PlayerPrefs.SetString (mKey, mValue);			
		}
		
		public static float mGetFloat (string key)
		{
			var mKey = MD5HashFunc (key);
			var mValue = PlayerPrefs.GetString (mKey);
			float result = float.Parse(AES256Cipher.AES_decrypt(mValue));
			
			return result;
		}
		
		public static bool mHasKey (string key)
		{
			var mKey = MD5HashFunc (key);
			bool result = PlayerPrefs.HasKey (mKey);
			
			return result;
		}

		public static void mDeleteKey (string key)
		{
			var mKey = MD5HashFunc (key);
			
			PlayerPrefs.DeleteKey (mKey);
		}
	}
}
