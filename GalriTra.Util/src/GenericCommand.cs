using System;
using System.Windows.Input;

namespace GalriTra.Util
{
    /// <summary>
    /// A command built from two delegates. Without a CanExecuteCallback it can always run; WPF asks
    /// again whenever CommandManager suggests a requery (focus, keyboard and mouse input).
    /// </summary>
    public class GenericCommand : ICommand
    {
        public Func<object, bool> CanExecuteCallback { get; set; }

        public Action<object> ExecuteCallback { get; set; }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return CanExecuteCallback == null || CanExecuteCallback(parameter);
        }

        public void Execute(object parameter)
        {
            ExecuteCallback?.Invoke(parameter);
        }
    }
}
