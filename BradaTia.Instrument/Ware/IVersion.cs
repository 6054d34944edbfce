using System;

namespace BradaTia.Instrument.Ware
{
	/// <summary>
	/// This is a interface for all version recognizes
	/// </summary>
	public class IVersion
	{
		/// <summary>
		/// A string like "build 1.0.5.1"
		/// </summary>
		string _Text = string.Empty;

		string _category = string.Empty;

		int[] _token = new int[0];

		public IVersion()
		{
			Text = string.Empty;
		}

		public IVersion(string text)
		{
			Text = text;
		}

		public IVersion(string category, int[] token)
		{
			Category = category;
			// The array is stored by reference, and Text stays empty, so ToString returns an empty
			// string.
			_token = token;
		}

		/// <summary>
		/// A string like "build V1.0.5.1"
		/// </summary>
		public string Text
		{
			get
			{
				return _Text;
			}
			set
			{
				_Text = value;
				_category = "";
				_token = new int[0];

				if (!string.IsNullOrEmpty(value))
				{
					string[] items = value.Split(' ');
					// With fewer than two words, the category is empty and there are no tokens.
					if (items != null && items.Length > 1)
					{
						_category = items[0];
						string[] tokens = items[1].Replace(" ", string.Empty).Replace("V", string.Empty).Split('.');
						if (tokens != null && tokens.Length > 0)
						{
							_token = new int[tokens.Length];
							for (int i = 0; i < tokens.Length; i++)
							{
								// A part that is not an integer stays 0, so "1.x.2" gives [1, 0,
								// 2].
								if (BradaTia.Text.Formatter.IsInteger(tokens[i]))
								{
									_token[i] = int.Parse(tokens[i]);
								}
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Tool name, like ETU or BTU
		/// </summary>
		public string Category
		{
			get
			{
				return _category;
			}
			private set
			{
				_category = value;
			}
		}
		/// <summary>
		/// All of the tokens, 0 means major, 1 for minor, 2 for build and 3 for revision
		/// </summary>
		public int[] Token
		{
			get
			{
				return _token;
			}
		}
		/// <summary>
		/// The major version number
		/// </summary>
		public int Major
		{
			get
			{
				// Each part getter returns -1 when that part is missing.
				if (_token != null && _token.Length > 0)
				{
					return _token[0];
				}
				return -1;
			}
		}
		/// <summary>
		/// The minor version number
		/// </summary>
		public int Minor
		{
			get
			{
				if (_token != null && _token.Length > 1)
				{
					return _token[1];
				}
				return -1;
			}
		}
		/// <summary>
		/// The build version number
		/// </summary>
		public int Build
		{
			get
			{
				if (_token != null && _token.Length > 2)
				{
					return _token[2];
				}
				return -1;
			}
		}
		/// <summary>
		/// The revision version number
		/// </summary>
		public int Revision
		{
			get
			{
				if (_token != null && _token.Length > 3)
				{
					return _token[3];
				}
				return -1;
			}
		}

		/// <summary>
		/// Get version string. The same as Text property.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return Text;
		}

		/// <summary>
		/// Get the hash code
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			return Text.GetHashCode();
		}

		/// <summary>
		/// Determine the equality
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		/// <summary>
		/// Duplicate
		/// </summary>
		/// <returns></returns>
		public IVersion Clone()
		{
			// The copy shares the same token array as the original.
			return (IVersion)this.MemberwiseClone();
		}

		#region Operators

		public static bool operator ==(IVersion v1, IVersion v2)
		{
			// If the categories or token counts differ, == returns false and != returns true. Two
			// nulls are equal.
			if ((object)v1 != null && (object)v2 != null)
			{
				if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
				{
					for (int i = 0; i < v1.Token.Length; i++)
					{
						if (v1.Token[i] != v2.Token[i])
							return false;
					}
					return true;
				}
				return false;
			}
			return (object)v1 == (object)v2;
		}

		public static bool operator !=(IVersion v1, IVersion v2)
		{
			if ((object)v1 != null && (object)v2 != null)
			{
				if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
				{
					for (int i = 0; i < v1.Token.Length; i++)
					{
						if (v1.Token[i] != v2.Token[i])
							return true;
					}
					return false;
				}
				return true;
			}
			return (object)v1 != (object)v2;
		}

		public static bool operator >(IVersion v1, IVersion v2)
		{
			if ((object)v1 != null && (object)v2 != null)
			{
				// Tokens are compared from major downward, and the first difference decides. For
				// example, 1.2.0 > 1.1.9. Mismatched or null versions are never greater.
				if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
				{
					for (int i = 0; i < v1.Token.Length; i++)
					{
						if (v1.Token[i] > v2.Token[i])
							return true;
						else
						{
							if (v1.Token[i] == v2.Token[i])//The current token is same for the two version
							{

							}
							else//The current token is less
							{
								break;
							}
						}
					}
				}
				return false;
			}
			return false;
		}

		public static bool operator <(IVersion v1, IVersion v2)
		{
			if ((object)v1 != null && (object)v2 != null)
			{
				// This mirrors the > operator. Mismatched or null versions are never less.
				if (v1.Category == v2.Category && v1.Token.Length == v2.Token.Length)
				{
					for (int i = 0; i < v1.Token.Length; i++)
					{
						if (v1.Token[i] < v2.Token[i])//The less priority is in left-side of comparing
							return true;
						else
						{
							if (v1.Token[i] == v2.Token[i])//The current token is same for the two version
							{

							}
							else//The current token is larger
							{
								break;
							}
						}
					}
				}
				return false;
			}
			return false;
		}

		#endregion

	}//public class IVersion

}
