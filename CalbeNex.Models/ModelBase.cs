/*
 * Gives models change notification through SetProperty, which stores a new value and raises
 * PropertyChanged only when it differs from the old one. PropertyChanged and CollectionChanged
 * handlers are both kept in one DelegateWeakEventManager and raised by passing the event's name.
 */
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.CommunityToolkit.Helpers;

namespace CalbeNex.Models
{
    public abstract class ModelBase : ValidationBase, INotifyPropertyChanged, INotifyCollectionChanged
    {
        private readonly DelegateWeakEventManager _propertyChangedEventManager = new DelegateWeakEventManager();

        public event PropertyChangedEventHandler PropertyChanged
        {
            add => _propertyChangedEventManager.AddEventHandler(value);
            remove => _propertyChangedEventManager.RemoveEventHandler(value);
        }

        /// <summary>
        /// Example: with the store at 3, passing 3 returns false and raises nothing; passing 5
        /// stores 5, runs onChanged, then raises PropertyChanged for the calling property's name
        /// and returns true.
        /// </summary>
        protected bool SetProperty<T>(ref T backingStore, T value, [CallerMemberName] string propertyName = "",
            System.Action onChanged = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(backingStore, value))
                return false;
            backingStore = value;
            onChanged?.Invoke();

            OnPropertyChanged(in propertyName);
            return true;
        }

        void OnPropertyChanged([CallerMemberName] in string propertyName = "") =>
            _propertyChangedEventManager.RaiseEvent(this,
                new PropertyChangedEventArgs(propertyName), nameof(PropertyChanged));

        public event NotifyCollectionChangedEventHandler CollectionChanged
        {
            add => _propertyChangedEventManager.AddEventHandler(value);
            remove => _propertyChangedEventManager.RemoveEventHandler(value);
        }

        void OnNotifyCollectionChanged(NotifyCollectionChangedEventArgs args) =>
            _propertyChangedEventManager.RaiseEvent(this, args, nameof(CollectionChanged));
    }
}
