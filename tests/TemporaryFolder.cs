using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// Gives each test a new folder of its own, removed with all it holds after the test.
    /// </summary>
    public abstract class TemporaryFolder : IDisposable
    {
        protected string folder;

        protected TemporaryFolder()
        {
            this.folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }
    }
}
