/*
 * Command contract that raises property changes and carries an id, a name and a description.
 * CanExecute is offered both as a settable Func<bool> and as CanExecute(object). ExcuteMethod and
 * ExcuteCompleted hold CustomDelegate.DelegateCommand callbacks.
 */
using System;
using System.ComponentModel;

namespace ZALVIRIO.SCADA.Common.Command
{
    public interface ICommand : INotifyPropertyChanged
    {
        string CommandID { get; set; }

        string Name { get; set; }

        string Description { get; set; }
    
        Func<bool> CanExecuteMethod { get; set; }

        CustomDelegate.DelegateCommand ExcuteMethod { get; set; }
        CustomDelegate.DelegateCommand ExcuteCompleted { get; set; }


        event EventHandler CanExecuteChanged;

        bool CanExecute(object parameter);

        void Execute(object parameter);

        void CancelExecute();
    }
}
