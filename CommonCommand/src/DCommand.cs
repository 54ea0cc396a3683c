/*
 * Wraps either a parameterless delegate or one that takes an object as a WPF ICommand, with an
 * optional guard function that decides whether it may run.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace CommonCommand
{
    public class DCommand :
        ICommand
    {
        Action _action;
        Action<object> _actionWithArg = null;
        /// <summary>
        /// Only the Action&lt;object&gt; constructor sets this to true, so Execute passes its
        /// parameter on only in that case and otherwise ignores it.
        /// </summary>
        bool bUseArg = false;

        Func<bool> _validation = null;
        string sCmdName = null;
  
        public DCommand()
        {
        }

        public DCommand(Action action, string sName = null, Func<bool> validation = null)
        {
            _action =  action;
            _validation = validation;
            
            if (sName != null)
            {
                sCmdName = sName;
            }
        }

        public DCommand(Action<object> action, string sName = null, Func<bool> validation = null)
        {
            bUseArg = true;
            _actionWithArg = action;
            _validation = validation;

            if (sName != null)
            {
                sCmdName = sName;
            }
        }

        public bool CanExecute(object parameter)
        {
            // With no validation function the command is always enabled; otherwise the guard's
            // result is returned, and the parameter is never consulted.
            return _validation == null ? true : _validation();
        }

        /// <summary>
        /// Handlers are forwarded to CommandManager.RequerySuggested, so bound controls query
        /// CanExecute whenever WPF requeries.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            if (bUseArg)
            {
                _actionWithArg(parameter);
            }
            else
            {
                _action();
            }
        }
    }
}
