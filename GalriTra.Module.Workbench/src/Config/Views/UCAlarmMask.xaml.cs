/*
 * Builds the alarm-mask editor at load time: LoadMask reflects over every type in the Mask
 * namespace of the MeterMaskEnum assembly and adds one checkbox per enum value to the WrapPanel
 * named after that type's description. Each checkbox binds two-way through
 * BoolToMaskEnumConverter, which shows a flag with HasFlag and writes back a new mask computed
 * from the view model's DeviceConfigNew. CheckBox_Checked copies one checkbox's state onto the
 * selected tab's whole panel.
 */
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.Config.ViewModels;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GalriTra.Module.Workbench.Config.Views
{
    [System.ComponentModel.Composition.PartCreationPolicy(System.ComponentModel.Composition.CreationPolicy.NonShared),
     System.ComponentModel.Composition.Export("workbench_alarmmasksetting_contract")]
    public partial class UCAlarmMask : UserControl
    {
        public UCAlarmMask()
        {
            InitializeComponent();
            // The checkboxes are built before the view model receives this control and before
            // OnLoad runs. Without an imported view model, nothing is built.
            this.Loaded += (s, e) =>
            {
                if (this.ViewModel != null)
                {
                    this.LoadMask();
                    this.ViewModel.CurrentDependencyObject = this;
                    this.ViewModel.OnLoad();
                }
            };
            this.Unloaded += (s, e) =>
            {
                if (this.ViewModel != null)
                    this.ViewModel.Unload();
            };
        }

        [System.ComponentModel.Composition.Import]
        public AlarmMaskViewModel ViewModel
        {
            get { return this.DataContext as AlarmMaskViewModel; }
            set { this.DataContext = value; }
        }

        /// <summary>
        /// Load Mask
        /// </summary>
        private void LoadMask()
        {
            // A non-empty MeterMask panel is taken to mean the checkboxes already exist, so a
            // repeated Loaded event adds no duplicates.
            if (this.MeterMask.Children.Count > 0)
                return;

            var typeNamespace = "GalriTra.Module.DAL.Enum.Mask";
            Assembly asm = typeof(GalriTra.Module.DAL.Enum.Mask.MeterMaskEnum).Assembly;
            List<Type> list = asm.GetTypes().Where(p => p.Namespace == typeNamespace).ToList();
            foreach (Type enumType in list)
            {
                // The type's description names the target WrapPanel, the binding path and the
                // DeviceConfigNew property that ConvertBack reads. A type with no matching panel
                // gets no checkboxes.
                string desc = enumType.GetDescription();
                foreach (var child in Enum.GetValues(enumType))
                {
                    EnumParameter para = new EnumParameter()
                    {
                        ChildEnum = child as Enum,
                        ViewModel = this.ViewModel,
                        ValueProperty = desc,
                    };

                    CheckBox checkBox = new CheckBox()
                    {
                        Content = Strings.GetString(child.GetDescription()),
                    };

                    // ConverterParameter carries this checkbox's single enum value, so the
                    // converter knows which bits it owns.
                    Binding binder = new Binding()
                    {
                        Path = new PropertyPath(desc),
                        Converter = new BoolToMaskEnumConverter(),
                        ConverterParameter = para,
                        Mode = BindingMode.TwoWay,
                    };

                    checkBox.SetBinding(CheckBox.IsCheckedProperty, binder);

                    (this.FindName(desc) as WrapPanel)?.Children.Add(checkBox);
                }
            }
        }

        /// <summary>
        /// The event is triggered when the Checkbox is activated
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            // Assumes the selected tab's content is a Grid whose first child is a Grid whose first
            // child is the checkbox WrapPanel. Each checkbox whose state differs from the sender's
            // is set to match, and each such change is written back through its binding's
            // ConvertBack.
            TabItem item = this.tabControlMask.SelectedItem as TabItem;
            Grid grid0 = item.Content as Grid;
            Grid grid1 = grid0.Children[0] as Grid;
            WrapPanel wrapPanel = grid1.Children[0] as WrapPanel;

            foreach (var child in wrapPanel.Children)
            {
                CheckBox checkBox = child as CheckBox;
                if (checkBox.IsChecked != (sender as CheckBox).IsChecked)
                {
                    checkBox.IsChecked = (sender as CheckBox).IsChecked;
                }
            }
        }
    }

    /// <summary>
    /// Checkmask and enumeration conversion functions
    /// </summary>
    public class BoolToMaskEnumConverter : IValueConverter
    {
        /// <summary>
        /// Reports whether the bound mask contains this checkbox's value. For a mask of 5 (1|4),
        /// the checkbox for 4 shows checked and the one for 2 shows unchecked.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            EnumParameter para = parameter as EnumParameter;
            return ((Enum)value).HasFlag(para.ChildEnum);
        }

        /// <summary>
        /// Rebuilds the mask from the current DeviceConfigNew value rather than from the binding,
        /// adding the child's number when checked and subtracting it when cleared. With a mask of
        /// 5, checking 2 gives 7 and clearing 4 gives 1. Binding.DoNothing leaves the source
        /// untouched when no parameter arrived.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            EnumParameter para = parameter as EnumParameter;

            if (!para.IsNull())
            {
                Enum parentEnum = this.GetObjectPropertyValue(para.ViewModel.DeviceConfigNew, para.ValueProperty) as Enum;
                // Both values go through Int64 so enums of any underlying integer type can be
                // added and subtracted.
                long childValue = System.Convert.ToInt64(Enum.ToObject(para.ChildEnum.GetType(), para.ChildEnum));
                long parentValue = System.Convert.ToInt64(Enum.ToObject(parentEnum.GetType(), parentEnum));

                if (value.Equals(true))
                {
                    return Enum.ToObject(para.ChildEnum.GetType(), parentValue + childValue);
                }
                else
                {
                    return Enum.ToObject(parentEnum.GetType(), parentValue - childValue);
                }
            }
            else
            {
                return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Gets the property value of the object
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="propertyname"></param>
        /// <returns></returns>
        public object GetObjectPropertyValue<T>(T t, string propertyname)
        {
            // Looks the property up on the static type T, not the runtime type, and returns null
            // when no public property of that name exists.
            Type type = typeof(T);
            PropertyInfo property = type.GetProperty(propertyname);
            if (property == null) return null;
            return property.GetValue(t, null);
        }
    }

    /// <summary>
    /// Custom Model
    /// </summary>
    class EnumParameter
    {
        public Enum ChildEnum { get; set; }
        public AlarmMaskViewModel ViewModel { get; set; }
        public string ValueProperty { get; set; }
    }
}
