namespace Cydarel.Core.Configuration
{
	/// <summary>
	/// A configuration item: a key and its value.
	/// </summary>
	public class Child
	{
		private string _key = null;
		private string _value = null;

		public string Key
		{
			get
			{
				return this._key;
			}
		}

		public string Value
		{
			get
			{
				return this._value;
			}
		}

		public Child(string key, string value)
		{
			this._key = key;
			this._value = value;
		}
	}
}
