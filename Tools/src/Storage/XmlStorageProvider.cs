/*
 * Stores objects as XML files in a storage folder, which defaults to the app's roaming folder when
 * none is given. Save creates or overwrites the named file and serializes the item with
 * XmlSerializer. Load reads the file back with a serializer for the same type, and TryLoad wraps
 * Load so that any failure yields a fresh default instance. T needs a parameterless constructor
 * for these fallbacks.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Windows.Storage;
using System.Xml.Serialization;

namespace Tools.Storage
{
    public class XmlStorageProvider
    {

        private readonly StorageFolder _store;

        public XmlStorageProvider(StorageFolder store = null)
        {
            _store = store ?? DefaultStore;
        }


        public async Task Save<T>(T item, string fileName)
        {
            // ReplaceExisting means a save overwrites any earlier file of the same name rather
            // than failing.
            var file = await _store.CreateFileAsync(fileName,CreationCollisionOption.ReplaceExisting);
            using (var asyncStream = await file.OpenAsync(FileAccessMode.ReadWrite))
            using (var stream = await Task.Run(() => asyncStream.AsStreamForWrite()))
            {
                var serializer = new XmlSerializer(typeof (T));
                serializer.Serialize(stream, item);
            }
            
        }

        private static StorageFolder DefaultStore
        {
            get { return ApplicationData.Current.RoamingFolder; }
        }

        public async Task<T> Load<T>(string fileName, Boolean throwOnAllFailures=false) where T : new()
        {
            try
            {
                var file = await _store.GetFileAsync(fileName);
                using (var asyncStream = await file.OpenAsync(FileAccessMode.Read))
                using (var stream = await Task.Run(() => asyncStream.AsStreamForRead()))
                {
                    var serializer = new XmlSerializer(typeof (T));
                    return (T) serializer.Deserialize(stream);
                }
            }
            //want to handle one exception we know about based on the parameter, but not the other
            catch (FileNotFoundException)
            {
                // A missing file gives a new T unless the caller asked to see every failure; other
                // errors, such as malformed XML, propagate from Load.
                if (throwOnAllFailures)
                {
                    throw;
                }
                //exception adds little value, return new instance
                return new T();
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<T> TryLoad<T>(string fileName) where T : new()
        {

            try
            {
                // Load is called with throwOnAllFailures left false, so a missing file already
                // returns a new T; this catch handles the remaining errors.
                return await Load<T>(fileName);
            }
            catch (Exception)
            {

                //item load failed most likely. Return new blank object.
                return new T();
            }
        }
    }
}
