using System;
using Cydarel.Core.License;
using Cydarel.Core.Resource.Attributes;
using Xunit;

[assembly: ComposerAssemblyName("Cydarel.Tests")]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Cydarel.Tests
{
    /// <summary>
    /// Runs a licence-checked call behind the licence: the IsRequest flag that Log and Helper
    /// raise around licence work.
    /// </summary>
    internal static class Behind
    {
        internal static T Licence<T>(Func<T> call)
        {
            CydarelLicenseManager.IsRequest = true;
            try
            {
                return call();
            }
            finally
            {
                CydarelLicenseManager.IsRequest = false;
            }
        }

        internal static void Licence(Action call)
        {
            Licence<object>(() => { call(); return null; });
        }
    }
}
