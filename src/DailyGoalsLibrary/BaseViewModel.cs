/*
 * Gives view models the INotifyPropertyChanged event so bound views learn which named property
 * changed.
 */
using System.ComponentModel;

namespace DailyGoalsLibrary
{
    public abstract class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged(string name)
        {
            // Reading the delegate once guards against an unsubscription between the check and the
            // call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
