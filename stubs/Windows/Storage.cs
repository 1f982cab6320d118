// Stand-in for the Windows Runtime (Windows.Storage, Windows.ApplicationModel): settings are
// dictionaries in memory, folders are directories on disk. It is not the real host; see README.md.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Windows.Storage;
using Windows.Storage.Streams;

namespace Windows.Storage
{
    public enum CreationCollisionOption { ReplaceExisting }
    public enum FileAccessMode { Read, ReadWrite }

    public class ApplicationDataContainer
    {
        /// <summary>
        /// Any object is kept; Windows takes only Windows Runtime base types and composite values,
        /// each of limited size.
        /// </summary>
        public ApplicationDataContainer() { Values = new Dictionary<string, object>(); }
        public IDictionary<string, object> Values { get; private set; }
    }

    public class ApplicationData
    {
        private static readonly ApplicationData current = new ApplicationData();

        /// <summary>All folders lie under one temporary root for this process.</summary>
        private ApplicationData()
        {
            // A new root per process, so settings and files are gone at the next start, unlike
            // Windows, which keeps app data between runs.
            var root = Directory.CreateTempSubdirectory("appdata-").FullName;
            RoamingFolder = new StorageFolder(Path.Combine(root, "RoamingState"));
            LocalSettings = new ApplicationDataContainer();
            RoamingSettings = new ApplicationDataContainer();
        }

        public static ApplicationData Current { get { return current; } }
        public ApplicationDataContainer LocalSettings { get; private set; }
        public ApplicationDataContainer RoamingSettings { get; private set; }
        public StorageFolder RoamingFolder { get; private set; }
    }

    public class StorageFolder
    {
        public StorageFolder(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        public string Path { get; private set; }

        /// <summary>WinRT names use '\'; here it becomes this system's separator.</summary>
        private string Combine(string name)
        {
            return global::System.IO.Path.Combine(Path, name.Replace('\\', global::System.IO.Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// The collision option is ignored: an existing file is always emptied, as ReplaceExisting
        /// does.
        /// </summary>
        public Task<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options)
        {
            var path = Combine(desiredName);
            File.WriteAllBytes(path, new byte[0]);
            return Task.FromResult(new StorageFile(path));
        }

        public Task<StorageFile> GetFileAsync(string name)
        {
            var path = Combine(name);
            // Throws at the call, not from the returned task as Windows does; awaiting the call at
            // once gives the same FileNotFoundException.
            if (!File.Exists(path)) throw new FileNotFoundException("The file was not found.", name);
            return Task.FromResult(new StorageFile(path));
        }
    }

    public class StorageFile
    {
        public StorageFile(string path) { Path = path; }
        public string Path { get; private set; }

        public Task<IRandomAccessStream> OpenAsync(FileAccessMode accessMode)
        {
            var stream = accessMode == FileAccessMode.Read
                ? new FileStream(Path, FileMode.Open, FileAccess.Read)
                : new FileStream(Path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
            return Task.FromResult<IRandomAccessStream>(new RandomAccessStream(stream));
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IRandomAccessStream : IDisposable
    {
        Stream AsStream();
    }

    internal class RandomAccessStream : IRandomAccessStream
    {
        private readonly Stream stream;
        public RandomAccessStream(Stream stream) { this.stream = stream; }
        public Stream AsStream() { return stream; }
        public void Dispose() { stream.Dispose(); }
    }
}

namespace System.IO
{
    public static class WindowsRuntimeStreamExtensions
    {
        public static Stream AsStreamForRead(this IRandomAccessStream stream) { return stream.AsStream(); }
        public static Stream AsStreamForWrite(this IRandomAccessStream stream) { return stream.AsStream(); }
    }
}

namespace Windows.ApplicationModel
{
    public class Package
    {
        private static readonly Package current = new Package();

        /// <summary>The running program's own folder.</summary>
        public static Package Current { get { return current; } }
        public StorageFolder InstalledLocation { get { return new StorageFolder(AppContext.BaseDirectory); } }
    }

    public static class DesignMode
    {
        public static bool DesignModeEnabled { get { return false; } }
    }
}

namespace Windows.ApplicationModel.Activation
{
    public class LaunchActivatedEventArgs
    {
        public LaunchActivatedEventArgs(string arguments) { Arguments = arguments; }
        public string Arguments { get; private set; }
    }
}

namespace Windows.ApplicationModel.Background
{
    public enum SystemConditionType { Invalid, UserPresent }

    public interface IBackgroundTrigger { }
    public interface IBackgroundCondition { }

    /// <summary>Nothing here fires a trigger or checks a condition: only the registry is kept.</summary>
    public class MaintenanceTrigger : IBackgroundTrigger
    {
        public MaintenanceTrigger(uint freshnessTime, bool oneShot) { }
    }

    public class SystemCondition : IBackgroundCondition
    {
        public SystemCondition(SystemConditionType conditionType) { }
    }

    /// <summary>The registry is a list in memory.</summary>
    public class BackgroundTaskRegistration
    {
        /// <summary>
        /// Registrations last only for this process; Windows keeps them across runs until they are
        /// unregistered.
        /// </summary>
        private static readonly Dictionary<Guid, BackgroundTaskRegistration> tasks = new Dictionary<Guid, BackgroundTaskRegistration>();

        public static IReadOnlyDictionary<Guid, BackgroundTaskRegistration> AllTasks
        {
            get { return tasks.ToDictionary(pair => pair.Key, pair => pair.Value); }
        }

        internal BackgroundTaskRegistration(string name)
        {
            Name = name;
            TaskId = Guid.NewGuid();
            tasks.Add(TaskId, this);
        }

        public string Name { get; private set; }
        public Guid TaskId { get; private set; }

        public void Unregister(bool cancelTask) { tasks.Remove(TaskId); }
    }

    public class BackgroundTaskBuilder
    {
        public string Name { get; set; }
        public string TaskEntryPoint { get; set; }
        public void SetTrigger(IBackgroundTrigger trigger) { }
        public void AddCondition(IBackgroundCondition condition) { }

        public BackgroundTaskRegistration Register()
        {
            return new BackgroundTaskRegistration(Name);
        }
    }
}
