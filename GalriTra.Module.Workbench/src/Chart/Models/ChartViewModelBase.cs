/*
 * Base for chart view models: it holds the device configuration, serial number, chart type, axis
 * titles and ranges, and turns the path count of the configuration into the display layout that
 * subclasses read. Setting DeviceConfig fills PathNames, PathNamesUpAndDn and PathNums together,
 * so subclasses cannot rely on them before a configuration is assigned. Subclasses receive data
 * through UpdateLiveData, UpdateHistoricalData and UpdateHistoryConfigParameterListData and choose
 * what to draw from ChartType. Property changes go through SetProperty from ViewModelBase, except
 * PathNums.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using System;
using System.Collections.Generic;

namespace GalriTra.Module.Workbench.Chart.Models
{
    public abstract class ChartViewModelBase : ViewModelBase
    {
        /// <summary>
        /// Reads the serial number from GlobalDataParameter once, at construction; a later change
        /// there is not picked up.
        /// </summary>
        public ChartViewModelBase()
        {
            SN = GlobalDataParameter.SN;
        }
        /// <summary>
        /// Lets a caller bind the model to a given device serial number instead of the global one.
        /// </summary>
        public ChartViewModelBase(string sn)
        {
            SN = sn;
        }
        private DeviceConfigModel deviceConfig;
        public DeviceConfigModel DeviceConfig
        {
            get
            {
                return deviceConfig;
            }
            set
            {
                SetProperty(ref deviceConfig, value);
                // The layout is rebuilt on every assignment, whatever SetProperty returns, and a
                // null configuration lands in the empty-array case.
                if (DeviceConfig?.PathCount == 8)
                {
                    // PathNames and PathNums are read slot by slot together: eight paths give 11
                    // slots in pairs separated by gaps, and slot 0 shows P8, read from index 7.
                    // Each empty name pairs with -1.
                    PathNames = new string[] { "P8","P4", "", "P7","P3", "", "P6", "P2" , "", "P5",  "P1" };
                    // Up/down names run in ascending path order, two per path, unlike the display
                    // slots.
                    PathNamesUpAndDn = new string[] { "P1Up", "P1Dn", "P2Up", "P2Dn", "P3Up", "P3Dn", "P4Up", "P4Dn", "P5Up",
                        "P5Dn", "P6Up", "P6Dn","P7Up", "P7Dn", "P8Up", "P8Dn" };
                    // PathNums is set last and raises no notification, so a handler reacting to
                    // the PathNames change still sees the previous PathNums.
                    PathNums = new int[] { 7,3,-1,6,2,-1,5,1,-1,4,0 };
                }
                else if (DeviceConfig?.PathCount == 6 && DeviceConfig?.DeviceModel == Module.DAL.Enum.DeviceModelEnum.TUS)
                {
                    // This TUS check has to stay before the plain six-path case, which would
                    // otherwise catch it; TUS gets eight slots with two gaps, other six-path
                    // devices get six slots without gaps.
                    PathNames = new string[] { "P6", "P3", "", "P5", "P2", "", "P4", "P1" };
                    PathNamesUpAndDn = new string[] { "P1Up", "P1Dn", "P2Up", "P2Dn", "P3Up", "P3Dn", "P4Up", "P4Dn", "P5Up",
                        "P5Dn", "P6Up", "P6Dn"};
                    PathNums = new int[] { 5,2,-1,4,1,-1,3,0 };
                }
                else if (DeviceConfig?.PathCount == 6)
                {
                    PathNames = new string[] { "P4","P6", "P3", "P2", "P5", "P1" };
                    PathNamesUpAndDn = new string[] { "P1Up", "P1Dn", "P2Up", "P2Dn", "P3Up", "P3Dn", "P4Up", "P4Dn", "P5Up",
                        "P5Dn", "P6Up", "P6Dn"};
                    // Every slot here holds a path, so PathNums has no -1 entries.
                    PathNums = new int[] { 3,5, 2, 1, 4, 0 };
                }
                else if (DeviceConfig?.PathCount == 4)
                {
                    PathNames = new string[] { "P4","P3", "P2", "P1" };
                    PathNamesUpAndDn = new string[] { "P1Up", "P1Dn", "P2Up", "P2Dn", "P3Up", "P3Dn", "P4Up", "P4Dn"};
                    PathNums = new int[] {3, 2, 1, 0 };
                }
                else
                {
                    // Any other count, or no configuration, leaves every layout empty, so
                    // slot-driven updates produce no bars.
                    PathNames = new string[]{};
                    PathNamesUpAndDn = new string[] { };
                    PathNums = new int[] { };
                }
            }
        }
        /// <summary>
        /// Stored through SetProperty; the base UpdateFingerprint does nothing, so only subclasses
        /// that override it use fingerprint samples.
        /// </summary>
        private LiveDataModel fingerprint;
        /// <summary>
        /// 指纹数据
        /// </summary>
        public LiveDataModel Fingerprint
        {
            get
            {
                return fingerprint;
            }
            set
            {
                SetProperty(ref fingerprint, value);
            }
        }
        private string sn;

        public string SN
        {
            get
            {
                return sn;
            }
            set
            {
                SetProperty(ref sn, value);
            }
        }
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="fingerprint"></param>
        public virtual void UpdateFingerprint(LiveDataModel fingerprint)
        {

        }
        /// <summary>
        /// 更新实时数据数据
        /// </summary>
        /// <param name="liveDataModel"></param>
        public abstract void UpdateLiveData(LiveDataModel liveDataModel);

        /// <summary>
        /// 更新历史数据数据
        /// </summary>
        /// <param name="HistoricalDatas"></param>
        public abstract void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas);

        /// <summary>
        /// 历史数据及曲线使用 
        /// </summary>
        /// <param name="list"></param>
        public abstract void UpdateHistoryConfigParameterListData(List<DAL.Model.ConfigParaListModel> list);


        private string xTitle;
        /// <summary>
        /// x轴标题
        /// </summary>
        public string XTitle
        {
            get
            {
                return xTitle;
            }
            set
            {
                SetProperty(ref xTitle, value);
            }
        }


        private string yTitle;
        /// <summary>
        /// y轴标题
        /// </summary>
        public string YTitle
        {
            get
            {
                return yTitle;
            }
            set
            {
                SetProperty(ref yTitle, value);
            }
        }

        /// <summary>
        /// X轴最小值
        /// </summary>
        private double minValueX;
        /// <summary>
        /// Only subclasses can set the axis ranges; views read them through the public getters.
        /// </summary>
        public double MinValueX
        {
            get
            {
                return minValueX;
            }
            protected set
            {
                SetProperty(ref minValueX, value);
            }
        }

        /// <summary>
        /// X轴最大值
        /// </summary>
        private double maxValueX;
        public double MaxValueX
        {
            get
            {
                return maxValueX;
            }
            protected set
            {
                SetProperty(ref maxValueX, value);
            }
        }


        /// <summary>
        /// Y轴最小值
        /// </summary>
        private double minValueY;

        public double MinValueY
        {
            get
            {
                return minValueY;
            }
            protected set
            {
                SetProperty(ref minValueY, value);
            }
        }

        /// <summary>
        /// Y轴最大值
        /// </summary>
        private double maxValueY;

        public double MaxValueY
        {
            get
            {
                return maxValueY;
            }
            protected set
            {
                SetProperty(ref maxValueY, value);
            }
        }
        private ChartsEnum chartType;
        /// <summary>
        /// The bar chart models pick which sample arrays to draw from this value, and a type none
        /// of their branches handles leaves their data unchanged.
        /// </summary>
        public ChartsEnum ChartType
        {
            get
            {
                return chartType;
            }
            set
            {
                SetProperty(ref chartType, value);
            }
        }
        private string[] pathNames;
        /// <summary>
        /// 通道的显示名称
        /// </summary>
        public string[] PathNames
        {
            get
            {
                return pathNames;
            }
            set
            {
                SetProperty(ref pathNames, value);
            }
        }
        private string[] pathNamesUpAndDn;
        /// <summary>
        /// 通道的上下游显示名称
        /// </summary>
        public string[] PathNamesUpAndDn
        {
            get
            {
                return pathNamesUpAndDn;
            }
            set
            {
                SetProperty(ref pathNamesUpAndDn, value);
            }
        }
        /// <summary>
        /// 通道的的值
        /// </summary>
        public int[] PathNums { get; set; }
        /// <summary>
        /// Stored with change notification; unlike the other layout arrays, DeviceConfig does not
        /// set it.
        /// </summary>
        private double[] pathPositions;
        public double[] PathPositions
        {
            get
            {
                return pathPositions;
            }
            set
            {
                SetProperty(ref pathPositions, value);
            }
        }
    }
}
