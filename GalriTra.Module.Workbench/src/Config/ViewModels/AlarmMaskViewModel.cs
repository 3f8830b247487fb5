/*
 * Exported through MEF as a non-shared part, so each import gets a new instance, whose constructor
 * fills the inherited ParamList with twelve alarm-mask parameter names in a fixed order.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using GalriTra.Module.Base.ViewModel;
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
            ParamList = new List<string>() { "MeterMask", "MCUMask", "APUMask", "FPGAMask", "WifiMask", "CloudMask", "Input1Mask", "Input2Mask", "Output1Mask", "Output2Mask", "RTDInputMask", "PathStateMask" };
        }
    }
}
