// Replacement for XNA's Microsoft.Xna.Framework.Storage, which MonoGame does not have. There is
// one device; a container is a real folder under the user's data folder
// (LocalApplicationData, which follows XDG_DATA_HOME), and its files are really written and read.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        static readonly StorageDevice device = new StorageDevice();

        public bool IsConnected { get { return true; } }

        /// <summary>
        /// Completes at once and calls the callback on the calling thread before returning, where
        /// XNA shows a device selector and completes later.
        /// </summary>
        public static IAsyncResult BeginShowSelector(AsyncCallback callback, object state)
        {
            IAsyncResult result = Task.FromResult(device);
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return ((Task<StorageDevice>)result).Result;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            IAsyncResult result = Task.FromResult(new StorageContainer(displayName));
            if (callback != null)
            {
                callback(result);
            }
            return result;
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return ((Task<StorageContainer>)result).Result;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string displayName)
        {
            folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData,
                Environment.SpecialFolderOption.Create), displayName);
            Directory.CreateDirectory(folder);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        /// <summary>
        /// Commits nothing, unlike XNA, where disposing the container commits its changes.
        /// </summary>
        public void Dispose() { }
    }
}
