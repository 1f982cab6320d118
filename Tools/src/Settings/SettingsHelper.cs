using System;
using System.Collections.Generic;
using Windows.UI.ApplicationSettings;

namespace Tools8
{
    /// <summary>
    /// Puts the app's commands on the settings charm of the current view.
    /// </summary>
    public class SettingsHelper
    {
        private readonly List<SettingsCommand> _commands = new List<SettingsCommand>();

        public SettingsHelper()
        {
            SettingsPane.GetForCurrentView().CommandsRequested += OnCommandsRequested;
        }

        /// <summary>
        /// The id defaults to the label.
        /// </summary>
        public void AddCommand(string label, Action action, string id = null)
        {
            _commands.Add(new SettingsCommand(id ?? label, label, command => action()));
        }

        private void OnCommandsRequested(SettingsPane sender, SettingsPaneCommandsRequestedEventArgs args)
        {
            foreach (var command in _commands)
            {
                args.Request.ApplicationCommands.Add(command);
            }
        }

        public void Show(string name)
        {
            SettingsPane.Show();
        }
    }
}
