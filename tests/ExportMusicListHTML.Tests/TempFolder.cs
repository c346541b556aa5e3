using System;
using System.IO;

namespace ExportMusicListHTML.Tests {
    /// <summary>
    /// A folder under the temp directory for the scans, removed on Dispose.
    /// </summary>
    public class TempFolder : IDisposable {
        public String Path { get; private set; }

        public TempFolder(params String[] files) {
            Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path);
            foreach (String file in files) {
                File.WriteAllText(System.IO.Path.Combine(Path, file), "");
            }
        }

        public void Dispose() {
            Directory.Delete(Path, true);
        }
    }
}
