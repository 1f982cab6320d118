/*
 * Wraps two delegates as an ICommand for binding. Execute runs the action only when the predicate
 * allows it, and changes in the predicate reach bound controls only when NotifyCanExecuteChanged
 * is called by hand.
 */
using System;
using System.Windows.Input;

namespace Tools.Commands
{
    public class Command : ICommand
    {
        private readonly Func<object, bool> canExecute;
        private readonly Action<object> execute;

        public Command(Func<object, bool> canExecute, Action<object> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        /// <summary>
        /// Without a predicate the command is always enabled.
        /// </summary>
        public Command(Action<object> execute)
            : this(parm => true, execute)
        {
            // Nothing needed here
        }

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // Because of this guard, calling Execute from code on a disabled command silently does
            // nothing.
            if (CanExecute(parameter))
            {
                execute(parameter);
            }
        }

        #endregion

        public void NotifyCanExecuteChanged()
        {
            // Copying the handler to a local keeps it from turning null between the check and the
            // call if it is removed meanwhile.
            var handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }
    }
}
