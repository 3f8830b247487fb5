using GalriTra.Util.Extension;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GalriTra.Base.ViewModel
{
    /// <summary>
    /// A view model whose commands are allowed only while its view shows no validation error.
    /// The view hands itself over as CurrentDependencyObject once it is loaded.
    /// </summary>
    public class ValidationViewModel : RegionViewModel
    {
        private DependencyObject currentDependencyObject;

        /// <summary>
        /// The view whose controls are checked.
        /// </summary>
        public DependencyObject CurrentDependencyObject
        {
            get { return currentDependencyObject; }
            set { SetProperty(ref currentDependencyObject, value); }
        }

        /// <summary>
        /// The type of the controls whose validation errors are checked.
        /// </summary>
        public Type ControlType { get; } = typeof(TextBox);

        /// <summary>
        /// True when no control of ControlType in the view shows a validation error; also true
        /// before the view has been handed over.
        /// </summary>
        protected bool CheckCanExecute()
        {
            return CurrentDependencyObject == null || !CurrentDependencyObject.GetChildIsError(ControlType);
        }
    }
}
