using System;
using System.Windows.Input;

namespace ValvaTo.ViewModel
{
    /// <summary>
    /// A command that always can run and hands its parameter to the action.
    /// </summary>
    public class Command : ICommand
    {
        private readonly Action<object> execute;

        public Command(Action<object> execute)
        {
            this.execute = execute;
        }

        public event EventHandler? CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object? parameter)
        {
            return true;
        }

        public void Execute(object? parameter)
        {
            execute(parameter!);
        }
    }
}
