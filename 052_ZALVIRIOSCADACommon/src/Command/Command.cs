/*
 * Wraps a delegate as a command. CanExecute asks the optional predicate, and Execute passes the
 * parameter to the execute delegate and then hands the command itself to the completion delegate.
 * Each instance gets a string id from GenerateUid when it is constructed.
 */
using System.ComponentModel;
using ZALVIRIO.SCADA.Common.Helper;
using CD = ZALVIRIO.SCADA.Common.Command.CustomDelegate;

namespace ZALVIRIO.SCADA.Common.Command
{
    public class Command : ICommand, INotifyPropertyChanged
    {
     
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        public string CommandID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public System.Func<bool> CanExecuteMethod { get; set; }
        public CD.DelegateCommand ExcuteMethod { get; set; }
        public CD.DelegateCommand ExcuteCompleted { get; set; }

        public Command(CD.DelegateCommand excuteMethod, System.Func<bool> canExecuteMethod,CD.DelegateCommand excuteCompleted)
        {
            // The execute delegate is required; the predicate and the completion delegate may be
            // null.
            if (excuteMethod == null)
                throw new System.ArgumentNullException(string.Format("{0}不能为null", "excuteMethod"));
            this.ExcuteMethod = excuteMethod;
            this.CanExecuteMethod = canExecuteMethod;
            this.ExcuteCompleted = excuteCompleted;
            this.CommandID = GenerateUid.GenerateGuidToInt64().ToString();
        }


        public event System.EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // With no predicate, the command can always execute.
            return this.CanExecuteMethod == null || this.CanExecuteMethod();
        }

        public void Execute(object parameter)
        {
            // The parameter is wrapped in a one-element array to match the params delegate, and
            // the delegate's return value is discarded.
            this.ExcuteMethod?.Invoke(new object[] { parameter });

            // Completion runs only after the execute delegate returns; if that delegate throws,
            // completion is skipped.
            this.ExcuteCompleted?.Invoke(this);
        }

        public void CancelExecute()
        {
           
        }
    }

    public class CustomDelegate
    {
        public delegate object DelegateCommand(params object[] paremeters);
    }
}
