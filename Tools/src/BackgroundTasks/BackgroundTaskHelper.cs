/*
 * Registers, looks up and removes background tasks by name against the system's list of
 * registrations. A task is registered with a recurring maintenance trigger that fires only while
 * the user is present. Lookup and removal match on Name alone.
 */
using System;
using System.Linq;
using Windows.ApplicationModel.Background;

namespace Tools.BackgroundTasks
{
    public static class BackgroundTaskHelper
    {
        public static bool IsTaskRegistered(string taskName)
        {
            return BackgroundTaskRegistration.AllTasks.Any(x => x.Value.Name == taskName);
        }

        public static void RegisterTask(string taskName, Type type, uint freshnessTime)
        {
            var builder = new BackgroundTaskBuilder();
            builder.Name = taskName;
            builder.TaskEntryPoint = type.FullName;

            // freshnessTime is in minutes, and passing false for oneShot keeps the trigger
            // recurring rather than firing once.
            builder.SetTrigger(new MaintenanceTrigger(freshnessTime, false));
            builder.AddCondition(new SystemCondition(SystemConditionType.UserPresent));
            // Nothing here checks for an existing registration, so two calls give two
            // registrations under one name; UnregisterTask would then remove both.
            builder.Register();
        }

        public static void UnregisterTask(string taskName)
        {
            var tasks = BackgroundTaskRegistration.AllTasks;
            foreach (var task in tasks.Select(pair => pair.Value).Where(task => task.Name == taskName))
            {
                // Passing false lets an instance that is already running finish instead of being
                // cancelled.
                task.Unregister(false);
            }
        }
    }
}
