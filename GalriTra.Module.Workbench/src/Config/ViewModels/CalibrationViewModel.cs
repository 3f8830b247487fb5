/*
 * Backs a flow-correction settings page in one of two modes chosen by IsConstantFactor: a single
 * correction factor with a flow offset and minimum flow, or a 15-slot table of velocities and
 * factors. Orientation and FactorType select which of four stored factor sets in DeviceConfigNew
 * SetCurrentFactor loads and Save writes back, and changing either reloads that set and rebuilds
 * the current-error table. Measured points reach ConstantItems or PieceWiseItems by hand or from
 * two spreadsheet layouts. CalculateCommand turns them into a new factor or table, and SaveCommand
 * range-checks the values keyed in props before saving.
 */
#region

using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Util;
using GalriTra.Util.Extension;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Windows;
using System.Windows.Input;

#endregion

namespace GalriTra.Module.Workbench.Config.ViewModels
{
    /// <summary>
    ///     流量修正页面
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class CalibrationViewModel : ModuleConfigBaseViewModel
    {
        private DeviceModelEnum deviceModel;
        private OrientationEnum orientation;
        /// <summary>
        /// Full-scale flow; ConstantFactorCalculate divides each adjusted indicated flow by it to
        /// get that point's weight, and the DeviceModel setter resets it from the model
        /// description.
        /// </summary>
        private float qMax;
        /// <summary>
        /// Factor as loaded from the stored configuration by SetCurrentFactor;
        /// ConstantFactorCalculate multiplies it by the computed ratio, so repeated calculations
        /// start from the stored value, not from a previous result.
        /// </summary>
        private float currentFactor;
        /// <summary>
        /// Factor shown for editing and written by Save into one of PosMFFactory, PosMFUser,
        /// NegMFFactory or NegMFUser, chosen by Orientation and FactorType.
        /// </summary>
        private float correctionFactor;
        /// <summary>
        /// Cross-section area used to turn velocity into flow (area * velocity * 3600) and back in
        /// UpdateCurenntFlowError and PieceWiseCalculate.
        /// </summary>
        private float flwoArea;
        private float flowOffset;
        private float minFlow;

        /// <summary>
        /// When true, PieceWiseCalculate ignores the stored table and interpolates from the default
        /// 15-point table with all factors 1.
        /// </summary>
        private bool isCover = false;

        private bool isBias = true;

        /// <summary>
        /// Mode switch read by add, clear, import, calculate, verify, save and restore: true works
        /// on ConstantItems and the single factor, false on PieceWiseItems and the 15-slot vectors.
        /// </summary>
        private bool isConstantFactor = true;


        /// <summary>
        ///     充泡气校正模式
        /// </summary>
        private FactorTypeEnum factorType = FactorTypeEnum.User;

        private float biasFactor = 0;


        /// <summary>
        ///     固定式修正参数
        /// </summary>
        private ObservableCollection<CorrectionParmModel> constantItems = new ObservableCollection<CorrectionParmModel>();

        /// <summary>
        ///     分段式修正参数
        /// </summary>
        private ObservableCollection<CorrectionParmModel> pieceWiseItems =
            new ObservableCollection<CorrectionParmModel>();

        /// <summary>
        ///     流量示值三位参数
        /// </summary>
        private ObservableCollection<CorrectionParmModel> currentCorrInfoItems =
            new ObservableCollection<CorrectionParmModel>();

        /// <summary>
        ///     速度向量
        /// </summary>
        private float[] velocitys = new float[15];

        /// <summary>
        ///     系数向量
        /// </summary>
        private float[] factors = new float[15];

        /// <summary>
        /// Manufacturer identification starts in Factory mode, so factory factor sets load first;
        /// any other identification keeps the User default.
        /// </summary>
        public CalibrationViewModel()
        {
            // Configuration keys for the zero-flow offset and minimum sensitivity, which the
            // constant mode changes alongside the factor.
            ParamList = new List<string>
            {
                "FlowOffset",//流量调零向量
                "MinFlow",//最小灵敏度
            };

            // 厂家显示全部模式
            if (DeviceInfo.Identification == IdentificationEnum.Manufacturer)
                FactorType = FactorTypeEnum.Factory;
        }

        public override void OnLoad()
        {
            base.OnLoad();
        }

        public bool IsCover
        {
            get => isCover;
            set => SetProperty(ref isCover, value);
        }

        public bool IsBias
        {
            get => isBias;
            set => SetProperty(ref isBias, value);
        }

        /// <summary>
        /// Switching mode rebuilds CurrentCorrInfoItems from the Factors and Velocitys already
        /// loaded; it does not reload them.
        /// </summary>
        public bool IsConstantFactor
        {
            get => isConstantFactor;
            set
            {
                SetProperty(ref isConstantFactor, value);

                UpdateCurenntFlowError();
            }
        }

        /// <summary>
        ///     设备型号
        /// </summary>
        public DeviceModelEnum DeviceModel
        {
            get => deviceModel;
            set
            {
                // Fields 3 and 1 of the model's comma-separated description give the cross-section
                // area and default Qmax, and both are overwritten on every model change.
                // SetCongigValue later replaces the area with the stored one. A description with
                // fewer than four fields or a non-numeric field makes float.Parse or the index
                // throw here.
                SetProperty(ref deviceModel, value, "DeviceModel", "Qmax");
                //设备初始截面积
                FlwoArea = float.Parse(EnumHelper.GetEnumMyDescription(DeviceModel).Split(',')[3]);
                //默认Qmax
                Qmax = float.Parse(EnumHelper.GetEnumMyDescription(DeviceModel).Split(',')[1]);
            }
        }

        /// <summary>
        ///     流量方向
        /// </summary>
        public OrientationEnum Orientation
        {
            get => orientation;
            set
            {
                // SetCurrentFactor must run before UpdateCurenntFlowError so the error table is
                // built from the newly selected direction's vectors rather than the previous one.
                SetProperty(ref orientation, value, "Orientation", "CorrectionFactor", "Velocitys", "Factors");
                SetCurrentFactor();

                UpdateCurenntFlowError();
            }
        }

        public float Qmax
        {
            get => qMax;
            set => SetProperty(ref qMax, value, "Qmax");
        }

        /// <summary>
        ///     工厂折算系数
        /// </summary>
        public FactorTypeEnum FactorType
        {
            get => factorType;
            set
            {
                // Same reload-then-rebuild order as Orientation: Factory and User select different
                // stored factors and vectors.
                SetProperty(ref factorType, value, "FactorType", "CorrectionFactor");
                SetCurrentFactor();

                UpdateCurenntFlowError();
            }
        }

        /// <summary>
        /// Set only alongside CorrectionFactor in SetCurrentFactor; it remains the base value that
        /// ConstantFactorCalculate scales.
        /// </summary>
        public float CurrentFactor
        {
            get => currentFactor;
            set => SetProperty(ref currentFactor, value);
        }

        public float CorrectionFactor
        {
            get => correctionFactor;
            set => SetProperty(ref correctionFactor, value);
        }

        /// <summary>
        /// The data-annotation range limits the bias factor to -1 through 1 inclusive; the
        /// attribute only has effect where validation reads it.
        /// </summary>
        [Range(typeof(float), "-1", "1", ErrorMessage = "-1--1")]
        public float BiasFactor
        {
            get => biasFactor;
            set => SetProperty(ref biasFactor, value);
        }

        /// <summary>
        ///     固定式修正项
        /// </summary>
        public ObservableCollection<CorrectionParmModel> ConstantItems
        {
            // These collection setters assign the field directly without SetProperty, so replacing
            // a whole collection raises no change notification; the code here only clears and
            // refills the existing instances.
            get => constantItems;
            set => constantItems = value;
        }

        /// <summary>
        ///     分段式修正向
        /// </summary>
        public ObservableCollection<CorrectionParmModel> PieceWiseItems
        {
            get => pieceWiseItems;
            set => pieceWiseItems = value;
        }

        /// <summary>
        ///     当前校准情况
        /// </summary>
        public ObservableCollection<CorrectionParmModel> CurrentCorrInfoItems
        {
            get => currentCorrInfoItems;
            set => currentCorrInfoItems = value;
        }

        /// <summary>
        ///     管道截面积
        /// </summary>
        public float FlwoArea
        {
            get => flwoArea;
            set => SetProperty(ref flwoArea, value);
        }

        /// <summary>
        ///     速度向量
        /// </summary>
        public float[] Velocitys
        {
            // Assigning a new array goes through SetProperty, but writing Velocitys[i] or
            // Factors[i] does not invoke this setter, so element updates alone do not notify.
            get => velocitys;
            set => SetProperty(ref velocitys, value);
        }

        /// <summary>
        ///     系数向量
        /// </summary>
        public float[] Factors
        {
            get => factors;
            set => SetProperty(ref factors, value);
        }

        public float FlowOffset
        {
            get => flowOffset;
            set => SetProperty(ref flowOffset, value);
        }

        public float MinFlow
        {
            get => minFlow;
            set => SetProperty(ref minFlow, value);
        }

        /// <summary>
        ///     厂家显示参数
        /// </summary>
        public Visibility ManufacturerVisibility
        {
            // Manufacturer-only controls are collapsed for every other identification.
            get
            {
                if (DeviceInfo.Identification == IdentificationEnum.Manufacturer)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        ///     设备型号下拉项
        /// </summary>
        public Dictionary<DeviceModelEnum, string> DeviceModelEnumItems
        {
            get
            {
                // Display text is field 7 of each model's description when
                // GlobalDataParameter.IsAmerican is set, otherwise field 0; a new dictionary is
                // built on every read.
                var items = new Dictionary<DeviceModelEnum, string>();
                foreach (var item in Enum.GetValues(typeof(DeviceModelEnum)))
                {
                    string info;

                    if (GlobalDataParameter.IsAmerican)
                        info = EnumHelper.GetEnumMyDescription((DeviceModelEnum)item).Split(',')[7];
                    else
                        info = EnumHelper.GetEnumMyDescription((DeviceModelEnum)item).Split(',')[0];
                
                    items.Add((DeviceModelEnum)item, info);
                }

                return items;
            }
        }

        /// <summary>
        ///     流量方向下拉项
        /// </summary>
        public Dictionary<OrientationEnum, string> OrientationEnumItems
        {
            get
            {
                // Each orientation's description is used as a resource key, so the label follows
                // the current resource language.
                var items = new Dictionary<OrientationEnum, string>();
                foreach (var item in Enum.GetValues(typeof(OrientationEnum)))
                {
                    var info = Resource.Strings.GetString(EnumHelper.GetEnumDescription((OrientationEnum)item));
                    items.Add((OrientationEnum)item, info);
                }

                return items;
            }
        }

        /// <summary>
        ///     流量方向下拉项
        /// </summary>
        public Dictionary<FactorTypeEnum, string> FactorTypeEnumItems
        {
            get
            {
                var items = new Dictionary<FactorTypeEnum, string>();
                foreach (var item in Enum.GetValues(typeof(FactorTypeEnum)))
                {
                    var info = Resource.Strings.GetString(EnumHelper.GetEnumDescription((FactorTypeEnum)item));
                    items.Add((FactorTypeEnum)item, info);
                }

                return items;
            }
        }

        /// <summary>
        ///     保存命令
        /// </summary>
        public override ICommand SaveCommand
        {
            get
            {
                // Saving is enabled only when DeviceInfo.IsCanExecute and CheckCanExecuteSave both
                // hold; each check below returns before anything is written.
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj =>
                        (DeviceInfo.IsCanExecute && CheckCanExecuteSave()),
                        ExecuteCallback = obj =>
                        {
                            // The range checks below depend on props holding the keys for the
                            // current mode and direction; VerifyIsChanged is what adds those keys.
                            Verify();

                            // Table velocities, user or factory, must all lie within 0 to 100
                            // inclusive; one value outside that stops the save with a warning.
                            if (props.Contains("PosMFReyN") || props.Contains("NegMFReyN"))
                            {
                                if (velocitys.Take(15).Where(i => i < 0 || i > 100).Count() > 0)
                                {
                                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Calibration_VelocityWarning,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OK);
                                    return;
                                }
                            }
                            // Same velocity range for the factory vectors, so a table edited in
                            // either FactorType is checked before writing.
                            if (props.Contains("PosFtyMFReyN") || props.Contains("NegFtyMFReyN"))
                            {
                                if (velocitys.Take(15).Where(i => i < 0 || i > 100).Count() > 0)
                                {
                                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Calibration_VelocityWarning,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OK);
                                    return;
                                }
                            }

                            if (props.Contains("PosMF") || props.Contains("NegMF"))
                            {
                                // Factors here must all lie in (0, 100] before saving is allowed.
                                if (factors.Take(15).Where(i => i < 0.0000001 || i > 100).Count() > 0)
                                {
                                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Calibration_FactorWarning,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OK);
                                    return;
                                }
                            }
                            if (props.Contains("PosFtyMF") || props.Contains("NegFtyMF"))
                            {
                                if (factors.Take(15).Where(i => i < 0.0000001 || i > 100).Count() > 0)
                                {
                                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Calibration_FactorWarning,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OK);
                                    return;
                                }
                            }

                            if (props.Contains("PosMFUser") || props.Contains("NegMFUser") || props.Contains("PosMFFactory") || props.Contains("NegMFFactory"))
                            {
                                // Single correction factor must be between 0.0000001 and 10; a
                                // zero or negative value, or one above 10, blocks the save.
                                if (CorrectionFactor < 0.0000001 || CorrectionFactor > 10 )
                                {
                                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Calibration_CorrectionFactorWarning,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OK);
                                    return;
                                }
                            }

                            // The Newtonsoft round trip builds a separate DeviceConfigModel from
                            // the current DeviceConfig, kept as DeviceConfigLast before Save
                            // changes anything.
                            DeviceConfigLast = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();

                            Save();

                            // Refreshing after Save makes the current-error table reflect the
                            // vectors just written.
                            UpdateCurenntFlowError();
                        }
                    };

                return command;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                // Piecewise rows are capped at 15 to match the 15 slots of the stored vectors;
                // constant rows have no cap.
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj =>
                            IsConstantFactor ? true : PieceWiseItems.Count < 15,
                        ExecuteCallback = obj =>
                        {
                            // Index is 1-based and equals the new row's position, e.g. the third
                            // row added gets 3.
                            if (IsConstantFactor)
                                ConstantItems.Add(new CorrectionParmModel { Index = ConstantItems.Count() + 1 });
                            else
                                PieceWiseItems.Add(new CorrectionParmModel { Index = PieceWiseItems.Count() + 1 });
                        }
                    };

                return command;
            }
        }

        /// <summary>
        ///     导入命令
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj => true,
                        ExecuteCallback = obj =>
                        {
                            ImportData();
                        }
                    };

                return command;
            }
        }

        /// <summary>
        ///     导入命令
        /// </summary>
        public ICommand ImportTestCommand
        {
            get
            {
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj => true,
                        ExecuteCallback = obj =>
                        {
                            ImportTestData();
                        }
                    };

                return command;
            }
        }

        /// <summary>
        ///     清除当前项
        /// </summary>
        public ICommand ClearOneCommand
        {
            get
            {
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj =>
                            true,
                        ExecuteCallback = obj =>
                        {
                            // Arguments that are not a CorrectionParmModel are ignored, and
                            // removal acts on the collection of the current mode.
                            if (obj is CorrectionParmModel)
                            {
                                var model = obj as CorrectionParmModel;
                                if (IsConstantFactor)
                                {
                                    ConstantItems.Remove(model);

                                    // Renumber after removal so indexes stay 1..n without gaps,
                                    // e.g. removing row 2 of 4 turns 1,3,4 into 1,2,3.
                                    for (var i = 0; i < ConstantItems.Count(); i++)
                                        ConstantItems[i].Index = i + 1;
                                }
                                else
                                {
                                    PieceWiseItems.Remove(model);

                                    for (var i = 0; i < PieceWiseItems.Count(); i++)
                                        PieceWiseItems[i].Index = i + 1;
                                }
                            }
                        }
                    };

                return command;
            }
        }

        /// <summary>
        ///     刷新当前流量误差
        /// </summary>
        private void UpdateCurenntFlowError()
        {
            // The table is rebuilt only when at least one factor differs from 1; an all-ones
            // table, such as the default, is treated as never calibrated and leaves the list
            // empty.
            CurrentCorrInfoItems.Clear();

            //判断有没有标定过
            if (Factors.Where(i => i != 1).Count() > 0)
            {
                //去重复
                var pointCount = Factors.Length;
                // Walks backward counting neighbour pairs that look like padding: equal factors
                // where the later velocity minus 1 (or minus 10) equals the floor of the earlier
                // one. With 12.3, 13, 14 at one factor, 13 - 1 = 12 = floor(12.3) and 14 - 1 = 13
                // both match, cutting two points. The minus-10 case matches steps such as 30 then
                // 40.
                for (int i = Factors.Length - 1; i > 0; i--)
                {
                    if (Factors[i] == Factors[i - 1] && (Velocitys[i] - 1 == Math.Floor(Velocitys[i - 1]) || Velocitys[i] - 10 == Math.Floor(Velocitys[i - 1])))
                    {
                        pointCount--;
                    }
                }

                // Only the first pointCount slots become rows, and rows here are numbered from 0.
                for (int i = 0; i < pointCount; i++)
                {
                    var correctionParm = new CorrectionParmModel();
                    correctionParm.Index = i;
                    // Error in percent from the factor: 0.98 gives (1/0.98 - 1) * 100, about 2.04.
                    correctionParm.ErrorValue = (1 / Factors[i] - 1) * 100;//误差值
                    correctionParm.Factor = Factors[i];
                    // Dividing by 1/F multiplies by F: area 0.01, velocity 2 and factor 0.98 give
                    // 0.01 * 2 * 3600 * 0.98 = 70.56.
                    correctionParm.Q = FlwoArea * Velocitys[i] * 3600 / (1 / Factors[i]);
                    CurrentCorrInfoItems.Add(correctionParm);
                }
            }
        }

        /// <summary>
        ///     计算命令
        /// </summary>
        public ICommand CalculateCommand
        {
            get
            {
                // Calculation needs at least one row in the active mode's collection, which also
                // keeps Max and Min in ConstantFactorCalculate from running on an empty sequence.
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj =>
                            IsConstantFactor ? ConstantItems.Count > 0 && CheckCanExecuteSave() : PieceWiseItems.Count > 0 && CheckCanExecuteSave(),
                        ExecuteCallback = obj =>
                        {
                            if (IsConstantFactor)
                                ConstantFactorCalculate();
                            else
                                PieceWiseCalculate();
                        }
                    };

                return command;
            }
        }

        /// <summary>
        ///     恢复命令
        /// </summary>
        public override ICommand RestoreCommand
        {
            get
            {
                var command =
                    new GenericCommand
                    {
                        CanExecuteCallback = obj => true,
                        ExecuteCallback = obj =>
                        {
                            // Restore changes only the view model and DeviceConfigNew; nothing is
                            // stored until Save runs.
                            if (IsConstantFactor)
                            {
                                CorrectionFactor = 1;
                                DeviceConfigNew.FlowOffset = 0;
                                // Minimum flow is reset to 0.33 times field 5 of the current
                                // model's description.
                                DeviceConfigNew.MinFlow = Convert.ToSingle(0.33 * Convert.ToSingle(EnumHelper.GetEnumMyDescription(DeviceConfigNew.DeviceModel).Split(',')[5]));
                            }
                            else
                            {
                                // Default table: 15 fixed velocities with factor 1 everywhere,
                                // which UpdateCurenntFlowError treats as uncalibrated.
                                Velocitys = new float[] { 1, 2, 3, 4, 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80 };
                                Factors = new float[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
                            }
                        }
                    };

                return command;
            }
        }

        /// <summary>
        /// Works on a JSON round-trip copy of DeviceConfig, so edits reach the device configuration
        /// only through Save.
        /// </summary>
        public override void SetCongigValue()
        {
            DeviceConfigNew = JObject.FromObject(DeviceConfig).ToObject<DeviceConfigModel>();

            DeviceModel = DeviceConfigNew.DeviceModel;
            // Setting DeviceModel first writes the model's default area; this line then replaces
            // it with the stored area, so the order of these two lines matters.
            FlwoArea = DeviceConfigNew.Area;

            SetCurrentFactor();
        }

        /// <summary>
        /// Adds to props the configuration keys the current mode, direction and factor type will
        /// change; SaveCommand checks values by these keys. Keys are appended on every call, not
        /// replaced.
        /// </summary>
        public override bool VerifyIsChanged()
        {
            var result = false;

            if (IsConstantFactor)
            {
                // Constant mode touches the offset, minimum flow and one of four single-factor
                // keys.
                props.AddRange(new List<string>
                {
                    "FlowOffset",//流量调零向量
                    "MinFlow",//最小灵敏度
                });
                if (Orientation == OrientationEnum.Positive)
                {
                    if (FactorType == FactorTypeEnum.Factory)
                        props.Add("PosMFFactory");//流量折算系数正转
                    else
                        props.Add("PosMFUser");//流量折算系数正转
                }
                else
                {
                    if (FactorType == FactorTypeEnum.Factory)
                        props.Add("NegMFFactory");//流量折算系数反转
                    else
                        props.Add("NegMFUser");//流量折算系数反转
                }
            }
            else
            {
                // Table mode touches a velocity vector and its matching factor vector, one pair
                // for each direction and factor type.
                if (Orientation == OrientationEnum.Positive)
                {
                    if (FactorType == FactorTypeEnum.Factory)
                    {
                        props.Add("PosFtyMFReyN");//充泡气雷诺数向量正转
                        props.Add("PosFtyMF");//充泡气流量系数正转
                    }
                    else
                    {
                        props.Add("PosMFReyN");//砂轮分度盘雷诺数正转
                        props.Add("PosMF");//砂轮分度盘系数正转
                    }
                }
                else
                {
                    if (FactorType == FactorTypeEnum.Factory)
                    {
                        props.Add("NegFtyMFReyN");//充泡气雷诺数向量反转
                        props.Add("NegFtyMF");//充泡气流量系数反转
                    }
                    else
                    {
                        props.Add("NegMFReyN");//砂轮分度盘雷诺数反转
                        props.Add("NegMF");//砂轮分度盘系数反转
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///     保存设备流量修正属性
        /// </summary>
        protected override void Save()
        {
            // Writes the edited values into DeviceConfigNew for the current mode, direction and
            // factor type, then calls base.Save for the whole configuration.
            if (IsConstantFactor)
            {
                if (Orientation == OrientationEnum.Positive)
                {

                    if (FactorType == FactorTypeEnum.Factory)
                        //正向流量系数(砂轮分度盘)
                        DeviceConfigNew.PosMFFactory = correctionFactor;
                    else
                        //正向流量系数(砂轮分度盘)
                        DeviceConfigNew.PosMFUser = correctionFactor;

                }
                else
                {
                    if (FactorType == FactorTypeEnum.Factory)
                        //负向流量系数(充泡气)
                        DeviceConfigNew.NegMFFactory = correctionFactor;
                    else
                        //负向流量系数(充泡气)
                        DeviceConfigNew.NegMFUser = correctionFactor;
                }
            }
            else
            {
                //砂轮分度盘
                if (Orientation == OrientationEnum.Positive)
                {
                    if (FactorType == FactorTypeEnum.Factory)
                    {
                        // Copy only when the stored vector already has at least 15 slots; a
                        // shorter vector leaves the stored table untouched while base.Save still
                        // runs.
                        if (DeviceConfigNew.PosFtyMFReyN.Count() >= 15)
                        {
                            for (var i = 0; i < 15; i++)
                            {
                                DeviceConfigNew.PosFtyMFReyN[i] = velocitys[i];//正向雷诺数向量
                                DeviceConfigNew.PosFtyMF[i] = factors[i];//正向流量系数
                            }
                        }
                    }
                    else
                    {
                        if (DeviceConfigNew.PosMFReyN.Count() >= 15)
                        {
                            for (var i = 0; i < 15; i++)
                            {
                                DeviceConfigNew.PosMFReyN[i] = velocitys[i];//正向雷诺数向量
                                DeviceConfigNew.PosMF[i] = factors[i];//正向流量系数
                            }
                        }
                    }
                }
                //充泡气
                else
                {
                    if (FactorType == FactorTypeEnum.Factory)
                    {
                        if (DeviceConfigNew.NegFtyMFReyN.Count() >= 15)
                        {
                            for (var i = 0; i < 15; i++)
                            {
                                DeviceConfigNew.NegFtyMFReyN[i] = velocitys[i];//负向雷诺数向量
                                DeviceConfigNew.NegFtyMF[i] = factors[i];//负向流量系数
                            }
                        }
                    }
                    else
                    {
                        if (DeviceConfigNew.NegMFReyN.Count() >= 15)
                        {
                            for (var i = 0; i < 15; i++)
                            {
                                DeviceConfigNew.NegMFReyN[i] = velocitys[i];//负向雷诺数向量
                                DeviceConfigNew.NegMF[i] = factors[i];//负向流量系数
                            }
                        }
                    }
                }
            }

            // Runs in every branch, so the offset and minimum flow already written to
            // DeviceConfigNew by ConstantFactorCalculate or Restore are saved as well.
            base.Save();//保存所有配置数据
        }

        /// <summary>
        /// Loads the single factor and the 15-slot table for the current Orientation and FactorType
        /// from DeviceConfigNew.
        /// </summary>
        private void SetCurrentFactor()
        {
            // When the configuration reports IsOverTime, nothing is reloaded and the previous
            // factor and arrays stay.
            if (DeviceConfig.IsOverTime)
                return;
            // Fresh zero arrays: if the stored vector has fewer than 15 entries, the table stays
            // all zeros.
            Velocitys = new float[15];
            Factors = new float[15];
            if (Orientation == OrientationEnum.Positive)
            {
                // CorrectionFactor and CurrentFactor start equal, so the edited value and the
                // calculation base match after each reload.
                if (FactorType == FactorTypeEnum.Factory)
                    CorrectionFactor = CurrentFactor = DeviceConfigNew.PosMFFactory;//正向流量系数(砂轮分度盘充气借制)
                else
                    CorrectionFactor = CurrentFactor = DeviceConfigNew.PosMFUser;//正向流量系数(砂轮分度盘用户专用)

                // Copies element by element into the arrays just assigned, so the new arrays raise
                // notifications but the copied values do not.
                if (FactorType == FactorTypeEnum.Factory)
                {
                    //充泡气
                    if (DeviceConfigNew.PosFtyMFReyN.Count() >= 15)
                    {
                        for (var i = 0; i < 15; i++)
                        {
                            Velocitys[i] = DeviceConfigNew.PosFtyMFReyN[i];//正向雷诺数向量
                            Factors[i] = DeviceConfigNew.PosFtyMF[i];//正向流量系数
                        }
                    }
                }
                else
                {
                    //砂轮分度盘
                    if (DeviceConfigNew.PosMFReyN.Count() >= 15)
                    {
                        for (var i = 0; i < 15; i++)
                        {
                            Velocitys[i] = DeviceConfigNew.PosMFReyN[i];//正向雷诺数向量
                            Factors[i] = DeviceConfigNew.PosMF[i];//正向流量系数
                        }
                    }
                }
            }
            else
            {
                if (FactorType == FactorTypeEnum.Factory)
                    CorrectionFactor = CurrentFactor = DeviceConfigNew.NegMFFactory;//负向向流量系数(充泡气借制)
                else
                    CorrectionFactor = CurrentFactor = DeviceConfigNew.NegMFUser;//负向向流量系数(充泡气用户专用)

                if (FactorType == FactorTypeEnum.Factory)
                {
                    //充泡气
                    if (DeviceConfigNew.NegFtyMFReyN.Count() >= 15)
                    {
                        for (var i = 0; i < 15; i++)
                        {
                            Velocitys[i] = DeviceConfigNew.NegFtyMFReyN[i];//负向雷诺数向量
                            Factors[i] = DeviceConfigNew.NegFtyMF[i];//负向流量系数
                        }
                    }
                }
                else
                {
                    if (DeviceConfigNew.NegMFReyN.Count() >= 15)
                    {
                        for (var i = 0; i < 15; i++)
                        {
                            Velocitys[i] = DeviceConfigNew.NegMFReyN[i];//负向雷诺数向量
                            Factors[i] = DeviceConfigNew.NegMF[i];//负向流量系数
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     固定式换算
        /// </summary>
        private void ConstantFactorCalculate()
        {
            // Offset and minimum flow are zeroed first, then rebuilt below from the stored
            // DeviceConfig values plus the new shift.
            FlowOffset = 0;//流量调零向量
            MinFlow = 0;//最小灵敏度

            float qOffset = 0;

            //获取最小流量，确定是左偏还是右偏
            var items = ConstantItems.OrderBy(i => i.Q).ToArray();
            // The lowest-flow point decides the direction of the offset shift.
            var first = items.FirstOrDefault();

            // Max and min are of the fractional errors; their spread decides whether any offset is
            // applied.
            var max = ConstantItems.Max(i => i.ErrorValueWithoutPercent);
            var min = ConstantItems.Min(i => i.ErrorValueWithoutPercent);

            var errorSpread = Math.Abs(max - min);

            // An offset applies only when the spread is at least 0.020 and the lowest-flow point
            // holds the highest or lowest error. Example: Q 10 with error 0.03 and another point
            // at 0.005 give a spread of 0.025 and qOffset = 10 * (0.005 - 0.03) / 2 = -0.125. If
            // the lowest-flow point lies between the extremes, or the spread is smaller, qOffset
            // stays 0.
            if (errorSpread >= 0.020 && first.ErrorValueWithoutPercent.Equals(max))
                qOffset = first.Q * (min - first.ErrorValueWithoutPercent) / 2;
            else if (errorSpread >= 0.020 && first.ErrorValueWithoutPercent.Equals(min))
                qOffset = first.Q * (max - first.ErrorValueWithoutPercent) / 2;
            else
                qOffset = 0;

            // Both new values are the stored ones shifted by the same qOffset.
            FlowOffset = DeviceConfig.FlowOffset + qOffset;
            MinFlow = DeviceConfig.MinFlow + qOffset;

            // Removing the stored offset and adding the new one shifts each indicated flow by
            // exactly qOffset; each point's error is then recomputed as a fraction against its
            // reference Q.
            IList<float> ListQvi = ConstantItems.Select(i => i.Qvi - DeviceConfig.FlowOffset).ToList();
            IList<float> ListQviAdjust = ListQvi.Select(i => i + FlowOffset).ToList();
            IList<float> ListErrorValueAdjust = ConstantItems.Select(i => (ListQviAdjust[ConstantItems.IndexOf(i)] - i.Q) / i.Q).ToList();
            // Weight of each point is its adjusted indicated flow over Qmax, so higher-flow points
            // count more in the mean.
            IList<float> Listfi = ListQviAdjust.Select(i => i / Qmax).ToList();
            var qvie = ListErrorValueAdjust.Select((i, index) => i * Listfi[index]);
            var sumfi = Listfi.Sum();
            var sumqvie = qvie.Sum();
            // Weighted mean error. Example: errors 0.03 and 0.01 with weights 0.1 and 0.5 give
            // (0.003 + 0.005) / 0.6, about 0.0133.
            var sumqvier = sumqvie / sumfi;
            // Ratio that cancels the mean error: a mean of 0.02 gives 1 / 1.02, about 0.9804.
            var x = 1.0f / (1.0f + sumqvier);
            for (int i = 0; i < ConstantItems.Count; i++)
            {
                // Error in percent each point would show after scaling by x; a point whose error
                // equals the mean lands at 0, e.g. (1.02 * (1 / 1.02) - 1) * 100.
                ConstantItems[i].Eief = ((ListErrorValueAdjust[i] + 1.0f) * x - 1.0f) * 100;
            }
            // New factor is the stored one times the ratio: CurrentFactor 1 and mean 0.02 give
            // about 0.9804.
            CorrectionFactor = CurrentFactor * x;

            // Offset and minimum flow go straight into DeviceConfigNew here, while
            // CorrectionFactor is written there only by Save.
            DeviceConfigNew.FlowOffset = FlowOffset;
            DeviceConfigNew.MinFlow = MinFlow;
        }

        /// <summary>
        ///     分段式
        /// </summary>
        private void PieceWiseCalculate()
        {
            // Reloads the stored table so the new points are laid over the saved calibration
            // rather than any unsaved edit.
            SetCurrentFactor();

            var oldCorrectionParms = new List<CorrectionParmModel>();
            var localCorrectionParms = new List<CorrectionParmModel>();

            // Any factor other than 1 marks an existing calibration whose points are used for
            // interpolation.
            if (Factors.Where(i => i != 1).Count() > 0)
            {
                var pointCount = Factors.Length;
                // Counts real points as UpdateCurenntFlowError does, but only the minus-1 padding
                // step is matched here.
                for (int i = Factors.Length - 1; i > 0; i--)
                {
                    if (Factors[i] == Factors[i - 1] && Velocitys[i] - 1 == Math.Floor(Velocitys[i - 1]))
                    {
                        pointCount--;
                    }
                }

                // pointCount is at least 1 whenever this branch runs, so the technician is always
                // asked before an existing table is overwritten. Cancel leaves Velocitys and
                // Factors as reloaded.
                if (pointCount > 0)
                {
                    var result = GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_Function_Config_Calibration_HadCaliWarring,
                                   GalriTra.Base.Windows.WinMessageBoxButtons.OKCancel);

                    if (result != true)
                        return;
                }

                //旧的
                for (var i = 0; i < pointCount; i++)
                {
                    // With IsCover the arrays are reset to the default table, so the old points
                    // become the default velocities at factor 1.
                    if (IsCover)
                    {
                        Velocitys = new float[] { 1, 2, 3, 4, 5, 10, 15, 20, 25, 30, 40, 50, 60, 70, 80 };
                        Factors = new float[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 };
                    }

                    var model = new CorrectionParmModel();
                    model.Velocity = Velocitys[i];
                    model.Factor = Factors[i];
                    model.ErrorValueWithoutPercent = 1 / Factors[i] - 1;
                    // Reference flow of an old point is area * velocity * 3600 / (1 + error),
                    // which equals area * velocity * 3600 * factor.
                    model.Q = FlwoArea * Velocitys[i] * 3600 / (1 + model.ErrorValueWithoutPercent);
                    oldCorrectionParms.Add(model);

                    if (!IsCover)
                        localCorrectionParms.Add(model);
                }
            }

            //重新赋值
            localCorrectionParms.Clear();
            // Each new point, taken in ascending Q, gets an old factor from its Qvi: 1 with no old
            // points, the first or last old factor outside their range, otherwise a linear
            // interpolation between the two old points around it.
            foreach (var item in PieceWiseItems.OrderBy(i => i.Q))
            {
                var model = new CorrectionParmModel();
                float factor;
                if (oldCorrectionParms.Count == 0)
                    factor = 1;
                else if (item.Qvi <= oldCorrectionParms[0].Qvi)
                    factor = oldCorrectionParms[0].Factor;
                else if (item.Qvi >= oldCorrectionParms[oldCorrectionParms.Count - 1].Qvi)
                    factor = oldCorrectionParms[oldCorrectionParms.Count - 1].Factor;
                else
                {
                    factor = 1;
                    for (var i = 0; i < oldCorrectionParms.Count; i++)
                    {
                        if (i < oldCorrectionParms.Count - 1 && item.Qvi > oldCorrectionParms[i].Qvi && item.Qvi <= oldCorrectionParms[i + 1].Qvi)
                        {
                            // Example: old points at Qvi 100 with factor 0.98 and Qvi 200 with
                            // factor 1.00; a new Qvi of 150 gives 0.98 + 50 / 100 * 0.02 = 0.99.
                            factor = oldCorrectionParms[i].Factor + (item.Qvi - oldCorrectionParms[i].Qvi) / (oldCorrectionParms[i + 1].Qvi - oldCorrectionParms[i].Qvi) * (oldCorrectionParms[i + 1].Factor - oldCorrectionParms[i].Factor);
                            break;
                        }
                    }
                }

                // Qvi divided by the old factor, then turned into a table velocity by dividing by
                // area and 3600.
                var velocity = item.Qvi / factor;

                // New factor is the old one divided by (1 + error): 0.99 with error 0.01 gives
                // about 0.9802.
                model.Factor = factor / (1 + item.ErrorValueWithoutPercent);
                model.Velocity = velocity / FlwoArea / 3600;
                model.ErrorValueWithoutPercent = item.ErrorValueWithoutPercent;
                model.Q = item.Q;
                localCorrectionParms.Add(model);
            }

            var velocityList = new List<float>();
            var factorList = new List<float>();


            // Both lists are sorted by the same Q key, so velocity i and factor i come from the
            // same point.
            velocityList = localCorrectionParms.OrderBy(i => i.Q).Select(i => i.Velocity).ToList();
            factorList = localCorrectionParms.OrderBy(i => i.Q).Select(i => i.Factor).ToList();

            // Pads up to 15 slots: the first pad is the floor of the last velocity plus 1, later
            // pads add 1, and each repeats the last factor. Four points ending at 12.3 add 13, 14
            // and so on up to 23, which is the pattern the point-count loops recognise.
            var count = 15 - velocityList.Count;
            for (var i = 0; i < count; i++)
            {
                if (i == 0)
                {
                    velocityList.Add((float)Math.Floor(velocityList.Last() + 1));
                    factorList.Add(factorList.Last());
                }
                else
                {
                    velocityList.Add(velocityList.Last() + 1);
                    factorList.Add(factorList.Last());
                }
            }

            // Assigning whole arrays goes through the setters; nothing is written to
            // DeviceConfigNew until Save.
            Velocitys = velocityList.ToArray();
            Factors = factorList.ToArray();
        }

        /// <summary>
        /// Finds a factor from the loaded table for each given velocity: Factors[0] at or below the
        /// first table velocity, otherwise linear interpolation inside the bracketing slots.
        /// Example: velocities 10 and 20 with factors 0.98 and 1.00 give 0.99 for 15. The search
        /// covers as many table slots as there are input velocities and takes Factors[j] at the
        /// last of them when no bracket is found.
        /// </summary>
        private List<float> GetOldFactors(List<float> velocityCalculates)
        {
            List<float> oldFactor = new List<float>();

            foreach (var item in velocityCalculates)
            {
                if (item <= Velocitys[0])
                    oldFactor.Add(Factors[0]);
                else
                {
                    for (var j = 0; j < velocityCalculates.Count; j++)
                    {
                        if (j < velocityCalculates.Count - 1 && item > Velocitys[j] && item <= Velocitys[j + 1])
                        {
                            oldFactor.Add(Factors[j] + (item - Velocitys[j]) * (Factors[j + 1] - Factors[j]) / (Velocitys[j + 1] - Velocitys[j]));
                            break;
                        }
                        else if (j == velocityCalculates.Count - 1)
                        {
                            oldFactor.Add(Factors[j]);
                            break;
                        }
                    }
                }
            }

            return oldFactor;
        }

        /// <summary>
        ///     导入擦操作
        /// </summary>
        private void ImportData()
        {
            // Reads grouped reference points from the first sheet of a chosen workbook into the
            // active mode's collection; cancelling the dialog changes nothing.
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Excel|*.xls;*xlsx";
            openFileDialog.AddExtension = true;
            openFileDialog.RestoreDirectory = true;

            var result = openFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    var workbook = new C1.WPF.Excel.C1XLBook();
                    workbook.Load(openFileDialog.FileName);
                    var sheet = workbook.Sheets[0];

                    var n = 0;
                    // Data starts at row index 9; column index 2 holds the flow readings that are
                    // averaged.
                    var lineIndex = 9;
                    var totalQvi = 0f;
                    var correctionParms = new List<CorrectionParmModel>();

                    while (true)
                    {
                        // Readings are summed until the group closes; n counts the rows in the
                        // current group.
                        totalQvi += float.Parse(sheet[lineIndex, 2].Value.ToString());
                        n++;

                        // A group closes when IsNull reports the next row's cell, or when the next
                        // reading is more than 5 below the current one; a rise never closes a
                        // group. Example: 100.2, 100.4, 99.9 then 50.1 closes at 99.9 with Q =
                        // 300.5 / 3, about 100.17.
                        if ((sheet[lineIndex + 1, 2].Value.IsNull()) || (float.Parse(sheet[lineIndex, 2].Value?.ToString()) - float.Parse(sheet[lineIndex + 1, 2].Value?.ToString()) > 5))
                        {
                            var correctionParm = new CorrectionParmModel();
                            correctionParm.Q = totalQvi / n;
                            // The group's error is read from column index 12 of its last row.
                            correctionParm.ErrorValue = float.Parse(sheet[lineIndex, 12].Value.ToString());//误差值

                            correctionParms.Add(correctionParm);


                            totalQvi = 0f;
                            n = 0;
                        }

                        lineIndex += 1;
                        // Reading stops at the row whose first column reads "备 注"; without that
                        // marker the loop runs until a cell read or parse throws.
                        if ((sheet[lineIndex, 0].Value).ToString() == "备 注")//檢查校準的流量點是否合法
                        {
                            break;
                        }
                    }

                    // Points are sorted by Q and numbered 1..n in that order, matching the
                    // numbering AddCommand and ClearOneCommand use.
                    correctionParms = correctionParms.OrderBy(i => i.Q).ToList();
                    correctionParms = correctionParms.Select(i =>
                    {
                        i.Index = correctionParms.IndexOf(i) + 1;
                        return i;
                    }).ToList();

                    // Import replaces, rather than extends, the rows of the active mode.
                    if (IsConstantFactor)
                    {
                        ConstantItems.Clear();
                        foreach (var item in correctionParms)
                        {
                            ConstantItems.Add(item);
                        }
                    }
                    else
                    {
                        PieceWiseItems.Clear();
                        foreach (var item in correctionParms)
                        {
                            PieceWiseItems.Add(item);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any read or parse error in the block lands here, before either collection is
                    // cleared.
                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_dlg_Import_Failed,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OKCancel);
                }

            }
        }

        /// <summary>
        /// Reads one point per row from the second sheet of a chosen workbook, without averaging,
        /// into the active mode's collection.
        /// </summary>
        private void ImportTestData()
        {
            var openFileDialog = new System.Windows.Forms.OpenFileDialog();
            openFileDialog.Filter = "Excel|*.xls;*xlsx";
            openFileDialog.AddExtension = true;
            openFileDialog.RestoreDirectory = true;

            var result = openFileDialog.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    var workbook = new C1.WPF.Excel.C1XLBook();
                    workbook.Load(openFileDialog.FileName);

                    var sheet = workbook.Sheets[1];

                    // Rows start at index 26; column index 3 is Q and column index 4 the
                    // fractional error.
                    var lineIndex = 26;
                    var q = 0f;
                    var correctionParms = new List<CorrectionParmModel>();

                    while (true)
                    {
                        q = float.Parse(sheet[lineIndex, 3].Value.ToString());
                        var correctionParm = new CorrectionParmModel();
                        correctionParm.Q = q;
                        // This layout sets ErrorValueWithoutPercent directly, whereas ImportData
                        // sets ErrorValue.
                        correctionParm.ErrorValueWithoutPercent = float.Parse(sheet[lineIndex, 4].Value.ToString());//误差值
                        correctionParms.Add(correctionParm);

                        lineIndex += 1;
                        // A "+" in the flow column of the next row ends the list.
                        if ((sheet[lineIndex, 3].Value).ToString() == "+")
                        {
                            break;
                        }
                    }

                    // Same sort and 1-based numbering as ImportData, so both imports feed the
                    // calculations in ascending Q.
                    correctionParms = correctionParms.OrderBy(i => i.Q).ToList();
                    correctionParms = correctionParms.Select(i =>
                    {
                        i.Index = correctionParms.IndexOf(i) + 1;
                        return i;
                    }).ToList();

                    if (IsConstantFactor)
                    {
                        ConstantItems.Clear();
                        foreach (var item in correctionParms)
                        {
                            ConstantItems.Add(item);
                        }
                    }
                    else
                    {
                        PieceWiseItems.Clear();
                        foreach (var item in correctionParms)
                        {
                            PieceWiseItems.Add(item);
                        }
                    }
                }
                catch (Exception)
                {
                    GalriTra.Base.Windows.WinMessageBox.Warnning(Resource.Strings.Txt_dlg_Import_Failed,
                                        GalriTra.Base.Windows.WinMessageBoxButtons.OKCancel);
                }

            }
        }
    }
}
