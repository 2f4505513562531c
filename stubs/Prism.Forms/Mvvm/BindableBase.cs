// Stand-in for Prism (Prism.Core): the INotifyPropertyChanged base class of the app's small view models.
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Prism.Mvvm
{
    /// <summary>Raises <see cref="PropertyChanged" /> for the properties it sets.</summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        /// <summary>Raised when a property value changes.</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Sets <paramref name="storage" /> and raises PropertyChanged, only when the value changes.</summary>
        /// <returns>Whether the value changed.</returns>
        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        /// <summary>Raises PropertyChanged for <paramref name="propertyName" />.</summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
