/*
 * Keeps a jagged array of strings in memory and mirrors it into MD5Prefs under one key as a single
 * delimited string. Setting a cell or a row through the indexers rewrites the whole stored string
 * via save. load first copies any defaults, then either parses the stored string back into the
 * rows or falls back to those defaults. Rows must exist before load parses into them, either from
 * the subLengths constructor or from load's defaults.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace SaveDataType
{
    public class stringJaggedArray
    {
        /// <summary>
        /// Live values; a row stays null until the subLengths constructor or load with defaults
        /// allocates it.
        /// </summary>
        private string[][] _data;
        /// <summary>
        /// Copy of the defaults given to load; while null, the clear and reset overloads that take
        /// a row do nothing.
        /// </summary>
        private string[][] _defaultValue;
        private string _key = string.Empty;

        /// <summary>
        /// Constructor; each row takes the length of its default row when load is given the defaults.
        /// </summary>
        public stringJaggedArray(string key, int length)
        {
            //set key;
            _key = key;

            //create array row
            _data = new string[length][];
        }

        public stringJaggedArray(string key, int[] subLengths)
        {
            //set key
            _key = key;

            //create array row
            _data = new string[subLengths.Length][];

            //create array col
            for (int i = 0; i < subLengths.Length; i++)
            {
                _data[i] = new string[subLengths[i]];
            }
        }

        /// <summary>
        /// The setter writes to prefs only when the new value differs, so assigning the same string
        /// causes no save.
        /// </summary>
        public string this[int row, int col]
        {
            set
            {
                if (_data[row][col] != value)
                {
                    _data[row][col] = value;

                    //save to prefs
                    save();
                }
            }
            get
            {
                return _data[row][col];
            }
        }

        /// <summary>
        /// Copies value into the existing row element by element rather than replacing the array,
        /// so the row keeps its length; it saves even if nothing changed. The getter returns the
        /// live array, so writes through it reach prefs only at the next save.
        /// </summary>
        public string[] this[int row]
        {
            set
            {
                for (int i = 0; i < value.Length; i++)
                {
                    if (_data[row][i] != value[i])
                    {
                        _data[row][i] = value[i];
                    }
                }

                //save to prefs
                save();
            }
            get
            {
                return _data[row];
            }
        }

        /// <summary>
        /// Contain item in specify row
        /// </summary>
        public bool containInRow(int row, string item)
        {
            for (int i = 0; i < _data[row].Length; i++)
            {
                if (_data[row][i] == item)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Cells are joined by #s1# and rows by #s2#, with empty strings written as #null# so they
        /// survive the split. For rows {"a",""} and {"b"} the stored text is a#s1##null##s2#b.
        /// </summary>
        private void save()
        {
            StringBuilder jaggedStr = new StringBuilder();

            for (int i = 0; i < _data.GetLength(0); i++)
            {
                if (i > 0)
                {
                    //split row by #s2#
                    jaggedStr.Append("#s2#");
                }

                for (int j = 0; j < _data[i].Length; j++)
                {
                    if (j > 0)
                    {
                        //split col by #s1#
                        jaggedStr.Append("#s1#");
                    }

                    if (_data[i][j] != string.Empty)
                    {
                        jaggedStr.Append(_data[i][j]);
                    }
                    else
                    {
                        jaggedStr.Append("#null#");
                    }
                }
            }

            string jaggedStrFormat = jaggedStr.ToString();
            MD5Prefs.mSetString(_key, jaggedStrFormat);
        }

        /// <summary>
        /// Defaults are copied cell by cell, so later changes to the caller's arrays do not alter
        /// what reset restores; any still-null row gets its default row's length.
        /// </summary>
        public void load(string[][] defaultValue = null)
        {
            #region saveDefaultValue

            //Set default value
            if (defaultValue != null)
            {
                _defaultValue = new string[defaultValue.GetLength(0)][];
                for (int i = 0; i < defaultValue.GetLength(0); i++)
                {
                    _defaultValue[i] = new string[defaultValue[i].Length];
                    if (_data[i] == null)
                        _data[i] = new string[defaultValue[i].Length];
                    for (int j = 0; j < defaultValue[i].Length; j++)
                    {
                        _defaultValue[i][j] = defaultValue[i][j];
                    }
                }
            }

            #endregion saveDefaultValue

            //Check this key has created yet?
            if (MD5Prefs.mHasKey(_key))
            {
                // Clearing first means cells absent from the stored text come out empty instead of
                // keeping earlier values.
                clear();
                string sData = MD5Prefs.mGetString(_key);

                //create jagged true
                if (sData != string.Empty)
                {
                    // Reverses save: the i-th #s2# piece is split on #s1# into the i-th row, and
                    // #null# turns back into an empty string.
                    string[] subLengths = Regex.Split(sData, "#s2#");

                    for (int i = 0; i < subLengths.Length; i++)
                    {
                        string[] data = Regex.Split(subLengths[i], "#s1#");
                        for (int j = 0; j < data.Length; j++)
                        {
                            if (data[j] != "#null#")
                            {
                                _data[i][j] = data[j];
                            }
                            else
                            {
                                _data[i][j] = string.Empty;
                            }
                        }
                    }
                }
            }
            else
            {
                // With nothing stored, defaults are applied in memory only; reset does not call
                // save, so the key stays absent.
                reset();
            }
        }

        /// <summary>
        /// Set all value to default
        /// </summary>
        public void clear()
        {
            for (int i = 0; i < _data.GetLength(0); i++)
            {
                for (int j = 0; j < _data[i].Length; j++)
                {
                    _data[i][j] = string.Empty;
                }
            }
        }

        public void clear(int row)
        {
            if (_defaultValue != null)
            {
                for (int i = 0; i < _defaultValue[row].Length; i++)
                {
                    _data[row][i] = string.Empty;
                }
            }
        }

        public void clear(int row, int col)
        {
            if (_defaultValue != null)
            {
                _data[row][col] = string.Empty;
            }
        }

        /// <summary>
        /// Blanks every cell, then copies defaults over the cells they cover; cells beyond the
        /// defaults stay empty, and nothing is written to prefs.
        /// </summary>
        public void reset()
        {
            clear();
            if (_defaultValue != null)
            {
                for (int i = 0; i < _defaultValue.GetLength(0); i++)
                {
                    for (int j = 0; j < _defaultValue[i].Length; j++)
                    {
                        _data[i][j] = _defaultValue[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Unlike reset(), the row and cell overloads persist right away.
        /// </summary>
        public void reset(int row)
        {
            if (_defaultValue != null)
            {
                for (int i = 0; i < _defaultValue[row].Length; i++)
                {
                    _data[row][i] = _defaultValue[row][i];
                }
                save();
            }
        }

        public void reset(int row, int col)
        {
            if (_defaultValue != null)
            {
                _data[row][col] = _defaultValue[row][col];
                save();
            }
        }

        /// <summary>
        /// delete
        /// </summary>
        public void delete()
        {
            // Because reset does not save, the key stays removed after this.
            reset();

            MD5Prefs.mDeleteKey(_key);
        }

        public int Length()
        {
            return _data.GetLength(0);
        }

        /// <summary>
        /// Lenght of column
        /// </summary>
        public int length(int row)
        {
            return _data[row].Length;
        }
    }
}
