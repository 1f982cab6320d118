// Stand-in for the Windows Runtime (Windows.Foundation, Windows.System, Windows.Devices,
// Windows.Data.Xml.Dom): only the members this project calls, with plain state. It is not the
// real host; see README.md.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Windows.Foundation
{
    public struct Point
    {
        public Point(double x, double y) { X = x; Y = y; }
        public double X { get; set; }
        public double Y { get; set; }
        public static bool operator ==(Point a, Point b) { return a.X == b.X && a.Y == b.Y; }
        public static bool operator !=(Point a, Point b) { return !(a == b); }
        public override bool Equals(object obj) { return obj is Point && this == (Point)obj; }
        public override int GetHashCode() { return X.GetHashCode() ^ Y.GetHashCode(); }
    }

    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    /// <summary>An awaitable operation over a Task.</summary>
    public interface IAsyncOperation<TResult>
    {
        TaskAwaiter<TResult> GetAwaiter();
    }

    internal class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        private readonly Task<TResult> task;
        public AsyncOperation(Task<TResult> task) { this.task = task; }
        public TaskAwaiter<TResult> GetAwaiter() { return task.GetAwaiter(); }
    }
}

namespace Windows.System
{
    public enum VirtualKey { None = 0, Enter = 13 }

    public static class Launcher
    {
        /// <summary>Stand-in: every URI asked for, in order.</summary>
        public static readonly List<Uri> Launched = new List<Uri>();

        /// <summary>
        /// Opens nothing and always completes with true; Windows opens the URI's handler and
        /// reports whether that launch succeeded.
        /// </summary>
        public static Task<bool> LaunchUriAsync(Uri uri)
        {
            Launched.Add(uri);
            Console.WriteLine("[Launcher] {0}", uri.OriginalString);
            return Task.FromResult(true);
        }
    }
}

namespace Windows.Devices.Geolocation
{
    public class CivicAddress
    {
        public string City { get; set; }
        public string State { get; set; }
        public string Country { get; set; }
        public string PostalCode { get; set; }
    }
}

namespace Windows.Devices.Sensors
{
    public enum SimpleOrientation
    {
        NotRotated, Rotated90DegreesCounterclockwise, Rotated180DegreesCounterclockwise,
        Rotated270DegreesCounterclockwise, Faceup, Facedown
    }
}

namespace Windows.Data.Xml.Dom
{
    public class XmlDocument
    {
        private global::System.Xml.Linq.XDocument document;

        public void LoadXml(string xml) { document = global::System.Xml.Linq.XDocument.Parse(xml); }
        public string GetXml() { return document.ToString(global::System.Xml.Linq.SaveOptions.DisableFormatting); }
    }
}
