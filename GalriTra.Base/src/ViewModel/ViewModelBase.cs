using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GalriTra.Base.ViewModel
{
    /// <summary>
    /// Base of every view model and model: property change notification, and IDataErrorInfo
    /// answered from the DataAnnotations validation attributes on the properties. It holds no WPF
    /// type, so models built on it also work in a process without WPF.
    /// </summary>
    public class ViewModelBase : INotifyPropertyChanged, IDataErrorInfo
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The errors of all validated properties, one per line; empty when all are valid. Not
        /// part of the JSON of a model.
        /// </summary>
        [JsonIgnore]
        public string Error
        {
            get
            {
                var results = new List<ValidationResult>();
                Validator.TryValidateObject(this, new ValidationContext(this), results, true);
                return string.Join("\n", results.Select(result => result.ErrorMessage));
            }
        }

        /// <summary>
        /// The errors of the named property's validation attributes, one per line; empty when it
        /// is valid or has no such property.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var property = GetType().GetProperty(columnName);
                if (property == null || property.GetIndexParameters().Length > 0)
                {
                    return string.Empty;
                }
                var results = new List<ValidationResult>();
                Validator.TryValidateProperty(property.GetValue(this), new ValidationContext(this) { MemberName = columnName }, results);
                return string.Join("\n", results.Select(result => result.ErrorMessage));
            }
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for the calling property. Returns false,
        /// raising nothing, when the value equals the stored one.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref storage, value, new[] { propertyName });
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged for each of the given names (which name the
        /// property itself when it should be raised too). Returns false, raising nothing, when the
        /// value equals the stored one.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, params string[] propertyNames)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }
            storage = value;
            OnPropertyChanged(propertyNames);
            return true;
        }

        /// <summary>
        /// Raises PropertyChanged for the calling property.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises PropertyChanged once for each name.
        /// </summary>
        protected void OnPropertyChanged(params string[] propertyNames)
        {
            foreach (var propertyName in propertyNames)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
