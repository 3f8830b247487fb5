using System.Collections.Generic;
using System.ComponentModel.Composition;
using Prism.Commands;
using GalriTra.Module.Base.ViewModel;
using GalriTra.DAL.Workbench;
using GalriTra.Module.Workbench.ViewModels;
using System.Windows;
using System.Reflection;

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class AlarmMaskViewModel : ModuleConfigBaseViewModel
    {
        public AlarmMaskViewModel()
        {
            // Names of the alarm-mask parameters this screen lists; the order here is the order
            // they are listed in.
            ParamList = new List<string>() { "MeterMask", "MCUMask", "APUMask", "FPGAMask", "WifiMask", "CloudMask", "Input1Mask", "Input2Mask", "Output1Mask", "Output2Mask", "RTDInputMask", "PathStateMask" };
        }
    }
}
