using System.IO;
using Xunit;

// The phone is one per process, as the app is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace sticker.Tests
{
    static class TestPhone
    {
        /// <summary>
        /// A phone started on fresh app data, against the server replacement and its sample data.
        /// </summary>
        public static Phone Start(out StringWriter output)
        {
            output = new StringWriter();
            return Phone.Start(Directory.CreateTempSubdirectory().FullName, output);
        }
    }
}
