using System;
using System.Threading;
using Windows.ApplicationModel;
using Tools.Reflection;

namespace Tools.Model
{
    /// <summary>
    /// Runs model code on the UI thread, whose context is kept by SetSynchronizationContext.
    /// </summary>
    public static class ModelHelper
    {
        private static SynchronizationContext _context;

        /// <summary>
        /// Call on the UI thread before any model raises a posted or sent change.
        /// </summary>
        public static void SetSynchronizationContext()
        {
            _context = SynchronizationContext.Current;
        }

        /// <summary>
        /// Queues the action on the UI context; with none kept it runs inline.
        /// </summary>
        public static void Post(Action action)
        {
            if (_context == null) action();
            else _context.Post(state => action(), null);
        }

        /// <summary>
        /// Runs the action on the UI context and waits for it; with none kept it runs inline.
        /// </summary>
        public static void Send(Action action)
        {
            if (_context == null) action();
            else _context.Send(state => action(), null);
        }

        public static bool IsDesignMode
        {
            get { return DesignMode.DesignModeEnabled; }
        }

        public static string GetAppTitle()
        {
            return ManifestHelper.GetTitle();
        }
    }
}
