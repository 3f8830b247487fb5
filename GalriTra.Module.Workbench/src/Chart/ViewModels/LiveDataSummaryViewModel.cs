/*
 * Turns each live-data update into one bindable row per configured meter path, for a summary view.
 * UpdateLiveData keeps the incoming LiveDataModel and the configured path count. It then rebuilds
 * PathDataItems from the same index of each per-path array in the model. Each PathDataModel row
 * stores one path's values and derives boolean flag properties from its PathState and Events bit
 * masks. The setters of those two masks raise change notices for every flag that depends on them.
 * The two historical-data overrides do nothing, so only live updates change what the view shows.
 */
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Enum.Mask;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.Workbench.Chart.Models;
using GalriTra.Resource;
using GalriTra.Util.Extension;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench.Chart.ViewModels
{
	/// <summary>
	/// MEF exports the view model so the composition container can create it and supply it to the
	/// view.
	/// </summary>
	[Export]
	public class LiveDataSummaryViewModel : ChartViewModelBase
	{
		/// <summary>
		/// Starts as an empty collection, so bindings have a list to show before the first live
		/// update arrives.
		/// </summary>
		private ObservableCollection<PathDataModel> pathDataItems = new ObservableCollection<PathDataModel>();

		private int pathCount;

		/// <summary>
		/// Starts as an empty model instead of null, so bindings to its members have an object
		/// before the first update.
		/// </summary>
		private LiveDataModel currentLiveDataModel = new LiveDataModel();

		private float q;

		private float vOG;

		private float temperature;

		private float meterSOS;

		/// <summary>
		/// Totalizer is a double, while the other summary values here are floats.
		/// </summary>
		private double totalizer;

		/// <summary>
		/// UpdateLiveData reuses this collection and only clears and refills it, so the view gets
		/// collection-change events. The setter is needed only when the whole collection object is
		/// swapped.
		/// </summary>
		public ObservableCollection<PathDataModel> PathDataItems
		{
			get
			{
				return pathDataItems;
			}
			set
			{
				SetProperty(ref pathDataItems, value, "PathDataItems");
			}
		}

		public LiveDataModel CurrentLiveDataModel
		{
			get
			{
				return currentLiveDataModel;
			}
			set
			{
				SetProperty(ref currentLiveDataModel, value, "CurrentLiveDataModel");
			}
		}

		public int PathCount
		{
			get
			{
				return pathCount;
			}
			set
			{
				SetProperty(ref pathCount, value, "PathCount");
			}
		}

		public float Q
		{
			get
			{
				return q;
			}
			set
			{
				SetProperty(ref q, value, "Q");
			}
		}

		public float VOG
		{
			get
			{
				return vOG;
			}
			set
			{
				SetProperty(ref vOG, value, "VOG");
			}
		}

		public float Temperature
		{
			get
			{
				return temperature;
			}
			set
			{
				SetProperty(ref temperature, value, "Temperature");
			}
		}

		public float MeterSOS
		{
			get
			{
				return meterSOS;
			}
			set
			{
				SetProperty(ref meterSOS, value, "MeterSOS");
			}
		}

		public double Totalizer
		{
			get
			{
				return totalizer;
			}
			set
			{
				SetProperty(ref totalizer, value, "Totalizer");
			}
		}

        /// <summary>
        /// Historical data is not shown in this summary, so nothing happens here.
        /// </summary>
        public override void UpdateHistoricalData(List<LiveDataModel> HistoricalDatas)
        {

        }

        /// <summary>
        /// Configuration history is not used by this summary.
        /// </summary>
        public override void UpdateHistoryConfigParameterListData(List<ConfigParaListModel> list)
        {

        }

        /// <summary>
        /// Called by the chart base with each new live model; the only state it changes is
        /// CurrentLiveDataModel, PathCount and the row list.
        /// </summary>
        public override void UpdateLiveData(LiveDataModel liveDataModel)
		{
			// A null model or a meter with no paths leaves the previous rows on screen.
			if (!liveDataModel.IsNull() && base.DeviceConfig.PathCount > 0)
			{
				// Rows are rebuilt rather than updated, so the list always has exactly PathCount
				// entries, each taken from the same index of the live arrays.
				PathDataItems.Clear();
				// The model is stored before the rows are built, so bindings to
				// CurrentLiveDataModel see the same update the rows come from.
				CurrentLiveDataModel = liveDataModel;
				// The count comes from the device configuration, not from the live model, so it
				// also sets how many entries of each array are read.
				PathCount = base.DeviceConfig.PathCount;
				// Every array read below must hold at least PathCount entries. A shorter array
				// throws partway through, and the list is left cleared and only partly refilled.
				for (int i = 0; i < base.DeviceConfig.PathCount; i++)
				{
					// Each row is a new object, so a view holding an earlier row does not see it
					// change.
					PathDataModel pathDataModel = new PathDataModel();
					pathDataModel.PathName = liveDataModel.PathName[i];
					pathDataModel.PathState = liveDataModel.PathState[i];
					pathDataModel.Events = liveDataModel.Events[i];
					// Percent good and the two SNR values come from the model's Round arrays.
					// Velocity and SOS come from its WithUnit arrays.
					pathDataModel.PercentGood = liveDataModel.PercentGoodRound[i];
					pathDataModel.Velocity = liveDataModel.VelocityWithUnit[i];
					pathDataModel.SOS = liveDataModel.SOSWithUnit[i];
					pathDataModel.SNRDn = liveDataModel.SNRDnRound[i];
					pathDataModel.SNRUp = liveDataModel.SNRUpRound[i];
					pathDataModel.AGCDn = liveDataModel.AGCDn[i];
					pathDataModel.AGCUp = liveDataModel.AGCUp[i];
					pathDataModel.TUPus = liveDataModel.TUPus[i];
					pathDataModel.TDOWNus = liveDataModel.TDOWNus[i];
					pathDataModel.DELTATus = liveDataModel.DELTATus[i];
					pathDataModel.StdDevPercent = liveDataModel.StdDevPercent[i];
					PathDataItems.Add(pathDataModel);
				}
			}
		}
	}
}
namespace GalriTra.Module.Workbench.Chart.ViewModels
{
	/// <summary>
	/// One path's live values plus its state and event flags split out for binding.
	/// </summary>
	public class PathDataModel : ViewModelBase
	{
		/// <summary>
		/// Each backing field is set through its property so that SetProperty can raise the change
		/// notice.
		/// </summary>
		private string pathName;

		private int pathState;

		private int events;

		private float percentGood;

		private float velocity;

		private float sos;

		private float sNRDn;

		private float sNRUp;

		private float aGCDn;

		private float aGCUp;

		private float tUPus;

		private float tDOWNus;

		private float dELTATus;

		private float stdDevPercent;

		public string PathName
		{
			get
			{
				return pathName;
			}
			set
			{
				SetProperty(ref pathName, value, "PathName");
			}
		}

		/// <summary>
		/// Holds the raw combined state bits for one path; the text and the flags below are
		/// computed from it on every read.
		/// </summary>
		public int PathState
		{
			get
			{
				return pathState;
			}
			set
			{
				// The flag properties are computed from PathState, so their change notices are
				// raised together with it.
				SetProperty(ref pathState, value, "PathState", "PathStateString", "PathStateEnumLowPercentGood", "PathStateEnumCalculationerror", "PathStateEnumSOSError", "PathStateEnumGainHigh", "PathStateEnumGainSplit", "PathStateEnumPathSettling");
			}
		}

		/// <summary>
		/// Computed on every read with no field of its own, so it can never be out of step with
		/// PathState.
		/// </summary>
		private PathStateEnum pathStateEnum
		{
			get
			{
				// PathState is read as a bit mask; several flags can be set at once.
				return (PathStateEnum)PathState;
			}
		}

		/// <summary>
		/// Each flag getter tests one bit, so several can be true together. For example, a state
		/// holding both LowPercentGood and SOSError makes both properties true.
		/// </summary>
		public bool PathStateEnumLowPercentGood
		{
			get
			{
				return pathStateEnum.HasFlag(PathStateEnum.LowPercentGood);
			}
		}

		public bool PathStateEnumCalculationerror
		{
			get
			{
				return pathStateEnum.HasFlag(PathStateEnum.Calculationerror);
			}
		}

		public bool PathStateEnumSOSError
		{
			get
			{
				return pathStateEnum.HasFlag(PathStateEnum.SOSError);
			}
		}

		public bool PathStateEnumGainHigh
		{
			get
			{
				return pathStateEnum.HasFlag(PathStateEnum.GainHigh);
			}
		}

		public bool PathStateEnumGainSplit
		{
			get
			{
				return pathStateEnum.HasFlag(PathStateEnum.GainSplit);
			}
		}

		public bool PathStateEnumPathSettling
		{
			get
			{
				return pathStateEnum.HasFlag(PathStateEnum.PathSettling);
			}
		}

		public string PathStateString
		{
			get
			{
				// Zero means no flag set and shows the normal text; otherwise the description of
				// the combined value is looked up as a resource key.
				return (PathState == 0) ? Strings.Txt_Function_Log_Alarm_PathState_Items_Normal : Strings.GetString(((PathStateEnum)PathState).GetDescription());
			}
		}

		/// <summary>
		/// Holds the path's event bits, read the same way as PathState but through PathEventEnum.
		/// </summary>
		public int Events
		{
			get
			{
				return events;
			}
			set
			{
				// Each event flag property reads from Events, so all of them are notified when it
				// changes.
				SetProperty(ref events, value, "Events", "PathEventEnumNoSignalUp", "PathEventEnumNoSignalDown", "PathEventEnumLowSNRUp", "PathEventEnumLowSNRDown", "PathEventEnumCorrTest", "PathEventEnumDevTimingUp", "PathEventEnumDevTimingDown", "PathEventEnumTimimgLimit", "PathEventEnumDeltaDev");
			}
		}

		/// <summary>
		/// This is the same cast-on-read pattern as pathStateEnum. It gets no notice of its own;
		/// the Events setter notifies the public flags instead.
		/// </summary>
		private PathEventEnum pathEventEnum
		{
			get
			{
				return (PathEventEnum)Events;
			}
		}

		/// <summary>
		/// Each event flag shows whether its bit is set in Events. The flags are independent, so
		/// any mix of them can be true at once.
		/// </summary>
		public bool PathEventEnumNoSignalUp
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.NoSignalUp);
			}
		}

		public bool PathEventEnumNoSignalDown
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.NoSignalDown);
			}
		}

		public bool PathEventEnumLowSNRUp
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.LowSNRUp);
			}
		}

		public bool PathEventEnumLowSNRDown
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.LowSNRDown);
			}
		}

		public bool PathEventEnumCorrTest
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.CorrTest);
			}
		}

		public bool PathEventEnumDevTimingUp
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.DevTimingUp);
			}
		}

		public bool PathEventEnumDevTimingDown
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.DevTimingDown);
			}
		}

		public bool PathEventEnumTimimgLimit
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.TimimgLimit);
			}
		}

		public bool PathEventEnumDeltaDev
		{
			get
			{
				return pathEventEnum.HasFlag(PathEventEnum.DeltaDev);
			}
		}

		/// <summary>
		/// The measurement properties below have no dependents, so each setter raises a notice for
		/// its own name only.
		/// </summary>
		public float PercentGood
		{
			get
			{
				return percentGood;
			}
			set
			{
				SetProperty(ref percentGood, value, "PercentGood");
			}
		}

		public float Velocity
		{
			get
			{
				return velocity;
			}
			set
			{
				SetProperty(ref velocity, value, "Velocity");
			}
		}

		public float SOS
		{
			get
			{
				return sos;
			}
			set
			{
				SetProperty(ref sos, value, "SOS");
			}
		}

		public float SNRDn
		{
			get
			{
				return sNRDn;
			}
			set
			{
				SetProperty(ref sNRDn, value, "SNRDn");
			}
		}

		public float SNRUp
		{
			get
			{
				return sNRUp;
			}
			set
			{
				SetProperty(ref sNRUp, value, "SNRUp");
			}
		}

		public float AGCDn
		{
			get
			{
				return aGCDn;
			}
			set
			{
				SetProperty(ref aGCDn, value, "AGCDn");
			}
		}

		public float AGCUp
		{
			get
			{
				return aGCUp;
			}
			set
			{
				SetProperty(ref aGCUp, value, "AGCUp");
			}
		}

		public float TUPus
		{
			get
			{
				return tUPus;
			}
			set
			{
				SetProperty(ref tUPus, value, "TUPus");
			}
		}

		public float TDOWNus
		{
			get
			{
				return tDOWNus;
			}
			set
			{
				SetProperty(ref tDOWNus, value, "TDOWNus");
			}
		}

		public float DELTATus
		{
			get
			{
				return dELTATus;
			}
			set
			{
				SetProperty(ref dELTATus, value, "DELTATus");
			}
		}

		/// <summary>
		/// This is the last value UpdateLiveData copies into a row before the row is added to
		/// PathDataItems.
		/// </summary>
		public float StdDevPercent
		{
			get
			{
				return stdDevPercent;
			}
			set
			{
				SetProperty(ref stdDevPercent, value, "StdDevPercent");
			}
		}
	}
}
