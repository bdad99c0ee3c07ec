/*
 * Carries, at assembly level, a product's name, version, ID and component flag as read-only
 * values. The constructor fixes them. Cydarel.Core's AssemblyInfo.cs applies it with the component
 * flag set.
 */
using System;

namespace Cydarel.Core.Configuration.Attributes
{
	/// <summary>
	/// Names the product of an assembly for the licence check.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public class ProductInfoAttribute : Attribute
	{
		private string _name = null;
		private string _version = null;
		private string _id = null;
		private bool _isComponent = false;

		public string Name
		{
			get
			{
				return this._name;
			}
		}

		public string Version
		{
			get
			{
				return this._version;
			}
		}

		public string ID
		{
			get
			{
				return this._id;
			}
		}

		public bool IsComponent
		{
			get
			{
				return this._isComponent;
			}
		}

		/// <summary>
		/// Stores the arguments as given, with no checks, so null or empty values reach the getters
		/// unchanged.
		/// </summary>
		public ProductInfoAttribute(string name, string version, string id, bool isComponent)
		{
			this._name = name;
			this._version = version;
			this._id = id;
			this._isComponent = isComponent;
		}
	}
}
