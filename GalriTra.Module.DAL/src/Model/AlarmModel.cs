/*
 * Holds one entry of the meter's alarm log as a bindable view model and turns its numeric alarm
 * code into localized text. Parse copies an AlarmLogInfo from the protocol response into the
 * properties. ClearTimeString, AlarmString, AlarmMode and AckString have no setters and are
 * computed from the stored values on each read. The setters of Alarm, ClearTime and Ack pass the
 * name of their dependent string property to SetProperty along with their own, so both are named
 * together when the source value changes.
 */
using GC.DolphinProtocol.Application.Command;
using Newtonsoft.Json;
using System;
using System.Text;
using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using GalriTra.Module.DAL.Enum.Mask;
using GalriTra.Util.Extension;

namespace GalriTra.Module.DAL.Model
{
	public class AlarmModel : ViewModelBase
	{
		private int index;
		private bool isChecked;
		private int alarm;
		private DateTime creatTime;
		private DateTime clearTime;
		private int ack;

		#region  Properties

		public int Index
		{
			get { return index; }
			set { base.SetProperty(ref index, value); }
		}

		public bool IsChecked
		{
			get { return isChecked; }
			set { base.SetProperty(ref isChecked, value); }
		}

		/// <summary>
		/// Serialized under the JSON name Log, the same name the protocol entry uses for the code
		/// that Parse copies in.
		/// </summary>
		[JsonProperty("Log")]
		public int Alarm
		{
			get { return alarm; }
			// AlarmString is derived from Alarm and has no setter of its own, so its name is
			// passed here next to Alarm.
			set { base.SetProperty(ref alarm, value, new string[] { nameof(Alarm), nameof(AlarmString) }); }
		}


		/// <summary>
		/// Codes up to 500 are fixed values with their own resource text. Larger codes are read as
		/// decimal digits: the first three pick a mask enum (300–310) or a path state (400–407),
		/// and the fourth and fifth give a bit position. A code that matches no case yields an
		/// empty string, including any code at or below 500 other than the five listed.
		/// </summary>
		[JsonIgnore]
		public string AlarmString
		{
			get
			{
				string result = "";
				if (Alarm <= 500)
				{
					switch (Alarm)
					{
						case 100:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_100;
							break;
						case 200:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_200;
							break;
						case 300:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_300;
							break;
						case 400:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_400;
							break;
						case 500:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_500;
							break;
					}
				}
				else
				{
					// Example: for 30105, positions 3–4 hold "05", so the bit index is 5 and
					// customAlarm is 1 << 5 = 32. The first three digits give type 301, which
					// selects MCUMaskEnum. Digits after the fifth are not read.
					int customAlarm = 1 << Convert.ToInt32(Alarm.ToString().Substring(3, 2));
					int type = Convert.ToInt32(Alarm.ToString().Substring(0, 3));
					switch (type)
					{
						case 300:
							MeterMaskEnum meterMask = (MeterMaskEnum)customAlarm;
							// The enum value's description is used as a key into Resource.Strings
							// to get the localized text.
							result = Resource.Strings.GetString(meterMask.GetDescription());
							break;
						case 301:
							MCUMaskEnum mcuMask = (MCUMaskEnum)customAlarm;
							result = Resource.Strings.GetString(mcuMask.GetDescription());
							break;
						case 302:
							APUMaskEnum apuMask = (APUMaskEnum)customAlarm;
							result = Resource.Strings.GetString(apuMask.GetDescription());
							break;
						case 303:
							FPGAMaskEnum fpgaMask = (FPGAMaskEnum)customAlarm;
							result = Resource.Strings.GetString(fpgaMask.GetDescription());
							break;
						case 304:
							CloudComMaskEnum commMask = (CloudComMaskEnum)customAlarm;
							result = Resource.Strings.GetString(commMask.GetDescription());
							break;
						case 305:
							Input1MaskEnum input1Mask = (Input1MaskEnum)customAlarm;
							result = Resource.Strings.GetString(input1Mask.GetDescription());
							break;
						case 306:
							Input2MaskEnum input2Mask = (Input2MaskEnum)customAlarm;
							result = Resource.Strings.GetString(input2Mask.GetDescription());
							break;
						case 307:
							RTDInputMaskEnum rtdInputMask = (RTDInputMaskEnum)customAlarm;
							result = Resource.Strings.GetString(rtdInputMask.GetDescription());
							break;
						case 308:
							Output1MaskEnum output1Mask = (Output1MaskEnum)customAlarm;
							result = Resource.Strings.GetString(output1Mask.GetDescription());
							break;
						case 309:
							Output2MaskEnum output2Mask = (Output2MaskEnum)customAlarm;
							result = Resource.Strings.GetString(output2Mask.GetDescription());
							break;
						case 310:
							WifiMaskEnum wiFiMask = (WifiMaskEnum)customAlarm;
							result = Resource.Strings.GetString(wiFiMask.GetDescription());
							break;
						case 400:
						case 401:
						case 402:
						case 403:
						case 404:
						case 405:
						case 406:
						case 407:
							PathStateEnum pathState = (PathStateEnum)customAlarm;
							// For path codes the third digit is the zero-based path number, shown
							// one-based. For 40305 that digit is 3, so the text starts with "#4,",
							// followed by the localized description of PathStateEnum value 1 << 5
							// = 32.
							result = $"#{Convert.ToInt32(Alarm.ToString().Substring(2, 1)) + 1}," + Resource.Strings.GetString(pathState.GetDescription());
							break;
						default:
							break;
					}

				}
				return result;
			}
		}

		/// <summary>
		/// Category label for the same code, decoded with the same digit layout as AlarmString. All
		/// five fixed codes from 100 to 500 share the custom-alarm label, and unmatched codes give
		/// an empty string.
		/// </summary>
		[JsonIgnore]
		public string AlarmMode
		{
			get
			{
				string result = "";
				if (Alarm <= 500)
				{
					switch (Alarm)
					{
						case 100:
						case 200:
						case 300:
						case 400:
						case 500:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_CustomAlarm;
							break;
					}
				}
				else
				{
					int customAlarm = 1 << Convert.ToInt32(Alarm.ToString().Substring(3, 2));
					int type = Convert.ToInt32(Alarm.ToString().Substring(0, 3));
					switch (type)
					{
						case 300:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_MeterAlarm;
							break;
						case 301:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_MCUAlarm;
							break;
						case 302:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_APUAlarm;
							break;
						case 303:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_FPGAAlarm;
							break;
						case 304:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_COMBoardAlarm;
							break;
						case 305:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_Input1Alarm;
							break;
						case 306:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_Input2Alarm;
							break;
						case 307:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_RTDInputAlarm;
							break;
						case 308:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_Output1Alarm;
							break;
						case 309:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_Output2Alarm;
							break;
						case 310:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_WiFiAlarm;
							break;
						case 400:
						case 401:
						case 402:
						case 403:
						case 404:
						case 405:
						case 406:
						case 407:
							result = Resource.Strings.Txt_Function_Diagnostic_Alarms_PathStateAlarm;
							break;
						default:
							break;
					}

				}
				return result;
			}
		}

		/// <summary>
		/// Serialized under the JSON name Time, the protocol field that Parse reads this value
		/// from.
		/// </summary>
		[JsonProperty("Time")]
		public DateTime CreatTime
		{
			get { return creatTime; }
			set { base.SetProperty(ref creatTime, value); }
		}

		public DateTime ClearTime
		{
			get { return clearTime; }
			set { base.SetProperty(ref clearTime, value, new string[] { nameof(ClearTime), nameof(ClearTimeString) }); }
		}

		[JsonIgnore]
		public string ClearTimeString
		{
			get
			{
				// DateTime.MaxValue is the value Parse stores for an alarm that has not been
				// cleared, so it is shown as blank instead of a date. Other values use the current
				// culture's default format.
				if (clearTime != DateTime.MaxValue)
				{
					return clearTime.ToString();
				}
				else
				{
					return "";
				}
			}
		}

		public int Ack
		{
			get { return ack; }
			set { base.SetProperty(ref ack, value, new string[] { nameof(Ack), nameof(AckString) }); }
		}

		[JsonIgnore]
		public string AckString
		{
			get
			{
				// Ack holds an EAlarmAck value as an int; any value outside the three listed gives
				// an empty string.
				if (Ack == (int)EAlarmAck.AutoClear)
				{
					return Resource.Strings.Txt_Function_Log_Alarm_AutoClear;
				}
				if (Ack == (int)EAlarmAck.ManualClear)
				{
					return Resource.Strings.Txt_Function_Log_Alarm_ManualClear;
				}
				if (Ack == (int)EAlarmAck.Active)
				{
					return Resource.Strings.Txt_Function_Log_Alarm_Active;
				}
				return string.Empty;
			}
		}

		#endregion 

		/// <summary>
		/// Takes an entry of the meter's alarm log; a ClearTime of "Null" (not cleared) becomes
		/// DateTime.MaxValue.
		/// </summary>
		public void Parse(AlarmLogResponse.Body.AlarmLogInfo item)
		{
			Index = item.Index;
			Alarm = item.Log;
			// Convert.ToDateTime parses with the current culture and throws FormatException on
			// text it cannot read. By then Index and Alarm have already been set, and the later
			// properties have not.
			CreatTime = Convert.ToDateTime(item.Time);
			ClearTime = (item.ClearTime != "Null") ? Convert.ToDateTime(item.ClearTime) : DateTime.MaxValue;
			Ack = item.Ack;
		}
	}
}
