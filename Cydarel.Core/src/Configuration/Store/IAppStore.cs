using Cydarel.Core.Configuration.Xml;

namespace Cydarel.Core.Configuration.Store
{
	/// <summary>
	/// Summary description for IAppStore.
	/// </summary>
	public interface IAppStore
	{
		/// <summary>
		/// All three members fill or save the same AppSettings instance that is passed in.
		/// </summary>
		void Store( AppSettings settings );
		void Load( AppSettings settings );
		void LoadDefaults( AppSettings settings );
	}
}
