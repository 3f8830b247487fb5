/*
 * Shows one measurement path's live or played-back waveform and path statistics, and can export
 * the waveform as text. Construction starts a background loop that reads the device waveform every
 * LiveDataInterval seconds until the view model is disposed. OnLoad asks the device to stream
 * paths 0 and 8 and subscribes to playback and live-data events; OnClose sends an empty selection
 * and unsubscribes. Waveform points, thresholds and crossing points all go into the one
 * CurrentWaveForm instance, and those edits are queued through RunOnUIThread. Threshold and
 * crossing-point drawing happens only for Manufacturer identification.
 */
using GalriTra.Base.Windows;
using GalriTra.Module.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Factory;
using GalriTra.Module.DAL.Model;
using GalriTra.Module.DAL.PublicParameter;
using GalriTra.Module.Workbench.Chart.ViewModels;
using GalriTra.Resource;
using GalriTra.Util;
using GalriTra.Util.Common;
using GalriTra.Util.Extension;
using Microsoft.Win32;
using Prism.Events;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;

namespace GalriTra.Module.Workbench.Diagnostic.ViewModels
{
	[PartCreationPolicy(CreationPolicy.NonShared)]
	[Export]
	public class WaveFormViewModel : ModuleBaseViewModel
	{
		private PathID pathID;

		private WaveFormModel currentWaveForm = new WaveFormModel();

		private bool isSingle = true;

		private ChartZoomEnum chartZoom = ChartZoomEnum.XY;

		private LiveDataModel currentLiveDataModel = new LiveDataModel();

		private PathDataModel currentPathData = new PathDataModel();

		private bool isShowThreshold = true;

		public ICommand ExportCommand
		{
			get
			{
				// A new command is built on every read; CanExecute turns true once UpdateWaveform
				// has put at least one up-trace point in place and asked WPF to query commands
				// again.
				return new GenericCommand
				{
					CanExecuteCallback = (object obj) => CurrentWaveForm.UpDataItems.Count > 0,
					ExecuteCallback = delegate
					{
						Export();
					}
				};
			}
		}

		public WaveFormModel CurrentWaveForm
		{
			get
			{
				return currentWaveForm;
			}
			set
			{
				SetProperty(ref currentWaveForm, value, "CurrentWaveForm");
			}
		}

		public Dictionary<object, string> PathItems
		{
			get
			{
				Dictionary<object, string> dictionary = new Dictionary<object, string>();
				// Enum.GetValues orders values by their numeric value, and the count check keeps
				// only the first PathCount of them; with PathCount 4 the list holds the four
				// lowest PathID values, and with 0 it is empty.
				PathID[] array = (PathID[])Enum.GetValues(typeof(PathID));
				foreach (PathID pathID in array)
				{
					if (dictionary.Count < base.DeviceConfig.PathCount)
					{
						dictionary.Add(pathID, pathID.ToString());
					}
				}
				return dictionary;
			}
		}

		public PathID PathID
		{
			get
			{
				return pathID;
			}
			set
			{
				SetProperty(ref pathID, value, "PathID");
				// Two channels are requested for every path, the index and the index plus 8, so
				// PathID 2 sends [2, 10] to the device.
				int pathIndex = (int)PathID;
				List<int> list = new List<int>
				{
					pathIndex,
					pathIndex + 8
				};
				SetPathID(list);
			}
		}

		public bool IsSingle
		{
			get
			{
				return isSingle;
			}
			set
			{
				SetProperty(ref isSingle, value, "IsSingle");
			}
		}

		public ChartZoomEnum ChartZoom
		{
			get
			{
				return chartZoom;
			}
			set
			{
				SetProperty(ref chartZoom, value, "ChartZoom");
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

		public PathDataModel CurrentPathData
		{
			get
			{
				return currentPathData;
			}
			set
			{
				SetProperty(ref currentPathData, value, "CurrentPathData");
			}
		}

		public Dictionary<ChartZoomEnum, string> ChartZoomItems
		{
			get
			{
				Dictionary<ChartZoomEnum, string> dictionary = new Dictionary<ChartZoomEnum, string>();
				ChartZoomEnum[] array = (ChartZoomEnum[])Enum.GetValues(typeof(ChartZoomEnum));
				foreach (ChartZoomEnum chartZoomEnum in array)
				{
					dictionary.Add(chartZoomEnum, chartZoomEnum.GetEnumDescription());
				}
				return dictionary;
			}
		}

		public Visibility FourierVisibility
		{
			get
			{
				// Only Manufacturer identification sees the Fourier view, matching the only case
				// where UpdateWaveform calls UpdateFourier.
				return (base.DeviceInfo.Identification != IdentificationEnum.Manufacturer) ? Visibility.Collapsed : Visibility.Visible;
			}
		}

		public bool IsShowThreshold
		{
			get
			{
				return isShowThreshold;
			}
			set
			{
				SetProperty(ref isShowThreshold, value, "IsShowThreshold");
			}
		}

		public WaveFormViewModel()
		{
			// The polling loop starts here rather than in OnLoad, so it runs from construction
			// until isDisposed is set.
			GetWaveForm();
		}

		public override void OnLoad()
		{
			base.OnLoad();
			SetPathID(new List<int>
			{
				0,
				8
			});
			Subscribe<PlayDataParameter>(UpdatePlaydata, ThreadOption.PublisherThread);
			Subscribe<LiveDataParameter>(UpdateLiveData, ThreadOption.PublisherThread);
		}

		public override void OnClose()
		{
			SetPathID(new List<int>());
			Unsubscribe<PlayDataParameter>(UpdatePlaydata);
			Unsubscribe<LiveDataParameter>(UpdateLiveData);
			base.OnClose();
			// Disposing is the last step and is what ends the GetWaveForm polling loop.
			Dispose();
		}

		private void SetPathID(List<int> list)
		{
			// IsCanExecute is checked before scheduling and again inside the task, because the
			// device state can change before the task runs. The task is not awaited, so callers
			// such as the PathID setter return at once.
			if (base.DeviceInfo.IsCanExecute)
			{
				Task.Factory.StartNew(async () =>
				{
					if (base.DeviceInfo.IsCanExecute)
					{
						await DeviceMqttDataFactory.SelectWaveform(base.DeviceInfo, list);
					}
				});
			}
		}

		private void GetWaveForm()
		{
			Task.Factory.StartNew(async delegate
			{
				while (!isDisposed)
				{
					try
					{
						// Ticks per second times the interval in seconds gives the wait; an
						// interval of 2 means 20,000,000 ticks, or two seconds, before each read.
						await Task.Delay(new TimeSpan(TimeSpan.TicksPerSecond * GlobalDataParameter.LiveDataInterval));
						if (base.DeviceInfo.IsCanExecute)
						{
							WaveFormModel waveform = await DeviceMqttDataFactory.ReadWaveform(base.DeviceInfo);
							UpdateWaveform(waveform);
						}
					}
					catch (AggregateException ex)
					{
						foreach (Exception innerException in ex.InnerExceptions)
						{
							Logger.Instance.Error("WaveForm>>Error", innerException);
						}
					}
					catch (Exception ex)
					{
						// An awaited failure arrives unwrapped; it is logged and polling goes on.
						Logger.Instance.Error("WaveForm>>Error", ex);
					}
				}
			}, TaskCreationOptions.LongRunning);
		}

		private void UpdatePlaydata(PlayDataParameter playDataParameter)
		{
			// Playback events for other serial numbers, or ones with no waveform, are ignored.
			if (!playDataParameter.WaveForm.IsNull() && playDataParameter.SN == base.SN)
			{
				UpdateWaveform(playDataParameter.WaveForm);
				// Setting PathID here also sends the new path selection to the device through the
				// setter.
				PathID = playDataParameter.PathID;
			}
		}

		private void UpdateWaveform(WaveFormModel waveFormModel)
		{
			RunOnUIThread(delegate
			{
				// Points are copied into the existing collections rather than swapping the model,
				// so anything bound to CurrentWaveForm keeps its reference.
				lock (CurrentWaveForm)
				{
					// This makes ExportCommand re-run its CanExecute check against the new point
					// count.
					CommandManager.InvalidateRequerySuggested();
					CurrentWaveForm.UpDataItems.Clear();
					CurrentWaveForm.DownDataItems.Clear();
					foreach (Point upDataItem in waveFormModel.UpDataItems)
					{
						CurrentWaveForm.UpDataItems.Add(upDataItem);
					}
					foreach (Point downDataItem in waveFormModel.DownDataItems)
					{
						CurrentWaveForm.DownDataItems.Add(downDataItem);
					}
					// Threshold lines are cleared every update and redrawn only for Manufacturer with
					// thresholds shown, so toggling IsShowThreshold takes effect on the next
					// waveform.
					CurrentWaveForm.ClearThreshold();
					if (base.DeviceInfo.Identification == IdentificationEnum.Manufacturer)
					{
						if (IsShowThreshold)
						{
							// Thresh1, Thresh2 and Thresh3 are indexed by the numeric PathID, so
							// each needs at least PathID + 1 entries.
							CurrentWaveForm.UpdateThreshold(base.DeviceConfig.Thresh1[(int)PathID], base.DeviceConfig.Thresh2[(int)PathID], base.DeviceConfig.Thresh3[(int)PathID]);
						}
						// Thresh1 is passed to UpdateData even when thresholds are hidden.
						CurrentWaveForm.UpdateData(base.DeviceConfig.Thresh1[(int)PathID]);
						CurrentWaveForm.UpdateFourier();
					}
				}
			});
		}

		private void UpdateLiveData(LiveDataParameter liveDataParameter)
		{
			LiveDataModel liveDataModel = liveDataParameter.LiveData;
			// Live data only for this device's serial number is used, and only once the config
			// reports at least one path.
			if (!(base.SN != liveDataParameter.SN) && base.DeviceConfig.PathCount > 0)
			{
				// Every per-path array in the live data is indexed by the current PathID, copying
				// just that path's values into CurrentPathData.
				CurrentPathData.PathName = liveDataModel.PathName[(int)PathID];
				CurrentPathData.PathState = liveDataModel.PathState[(int)PathID];
				CurrentPathData.Events = liveDataModel.Events[(int)PathID];
				CurrentPathData.PercentGood = liveDataModel.PercentGoodRound[(int)PathID];
				CurrentPathData.Velocity = liveDataModel.VelocityWithUnit[(int)PathID];
				CurrentPathData.SOS = liveDataModel.SOSWithUnit[(int)PathID];
				CurrentPathData.SNRDn = liveDataModel.SNRDnRound[(int)PathID];
				CurrentPathData.SNRUp = liveDataModel.SNRUpRound[(int)PathID];
				CurrentPathData.AGCDn = liveDataModel.AGCDn[(int)PathID];
				CurrentPathData.AGCUp = liveDataModel.AGCUp[(int)PathID];
				CurrentPathData.TUPus = liveDataModel.TUPus[(int)PathID];
				CurrentPathData.TDOWNus = liveDataModel.TDOWNus[(int)PathID];
				CurrentPathData.DELTATus = liveDataModel.DELTATus[(int)PathID];
				CurrentPathData.StdDevPercent = liveDataModel.StdDevPercent[(int)PathID];
				lock (CurrentWaveForm)
				{
					RunOnUIThread(delegate
					{
						CurrentWaveForm.ClearUpdateCrossingPoint();
						if (base.DeviceInfo.Identification == IdentificationEnum.Manufacturer && IsShowThreshold)
						{
							// Crossing points come from the up and down transit times just copied
							// into CurrentPathData, after the old ones are cleared.
							CurrentWaveForm.UpdateCrossingPoint(CurrentPathData.TUPus, CurrentPathData.TDOWNus);
						}
					});
				}
			}
		}

		private void Export()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "Txt|*.txt";
			// The default name joins "Waveform", the serial number and a time ID; the Txt filter
			// supplies the .txt extension.
			saveFileDialog.FileName = "Waveform" + base.SN + DateTime.Now.GetTimeID();
			saveFileDialog.InitialDirectory = GlobalDataParameter.SystemSetting.ExportPath;
			// ShowDialog returns a nullable bool, and only a true result starts the export.
			if (saveFileDialog.ShowDialog().Value)
			{
				base.IsLoading = true;
				// The export reads the live CurrentWaveForm instance.
				WaveFormModel theWaveFormModel = CurrentWaveForm;
				bool isSuccess = true;
				try
				{
					using (FileStream fileStream = new FileStream(saveFileDialog.FileName, FileMode.Create, FileAccess.Write))
					{
						using (StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8))
						{
							streamWriter.Write("Path Up Time(us)");
							UTF8_WriteSymbol(streamWriter, 1);
							streamWriter.Write("Path Up Value");
							UTF8_WriteSymbol(streamWriter, 1);
							streamWriter.Write("Path Down Time(us)");
							UTF8_WriteSymbol(streamWriter, 1);
							streamWriter.Write("Path Down Value");
							UTF8_WriteSymbol(streamWriter, 2);
							// Each row pairs up-trace and down-trace points by index, with the
							// up-trace count setting the row count. If the down trace has fewer
							// points, the indexer throws, and the catch below logs it and reports
							// failure.
							for (int index = 0; index < theWaveFormModel.UpDataItems.Count; index++)
							{
								Point upPoint = theWaveFormModel.UpDataItems[index];
								Point downPoint = theWaveFormModel.DownDataItems[index];
								streamWriter.Write(upPoint.X);
								UTF8_WriteSymbol(streamWriter, 1);
								streamWriter.Write(upPoint.Y);
								UTF8_WriteSymbol(streamWriter, 1);
								streamWriter.Write(downPoint.X);
								UTF8_WriteSymbol(streamWriter, 1);
								streamWriter.Write(downPoint.Y);
								UTF8_WriteSymbol(streamWriter, 2);
							}
						}
					}
				}
				catch (Exception ex)
				{
					Logger.Instance.Error("Export WaveForm>>Error", ex);
					isSuccess = false;
				}
				// Either way the user gets a message box, and IsLoading is cleared only after it
				// returns.
				if (!isSuccess)
				{
					WinMessageBox.Info(Strings.Txt_dlg_Export_Failed);
				}
				else
				{
					WinMessageBox.Info(Strings.Txt_dlg_Export_Successfully);
				}
				base.IsLoading = false;
			}
		}

		/// <summary>
		/// Type 1 writes a tab between columns and type 2 writes a carriage return plus line feed
		/// to end a row, giving a tab-separated file with four columns. Any other type writes
		/// nothing.
		/// </summary>
		private void UTF8_WriteSymbol(StreamWriter pStreamWriter, int pType)
		{
			byte b = 13;
			byte b2 = 10;
			byte b3 = 9;
			string str = ((char)b3).ToString();
			string str2 = ((char)b).ToString() + ((char)b2);
			if (pType == 1)
			{
				pStreamWriter.Write(str);
			}
			if (pType == 2)
			{
				pStreamWriter.Write(str2);
			}
		}
	}
}
