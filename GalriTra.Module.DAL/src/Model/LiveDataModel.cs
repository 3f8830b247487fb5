namespace GalriTra.Module.DAL.Model {
    using GalriTra.Base.ViewModel;
    using GalriTra.Module.DAL;
    using GalriTra.Module.DAL.Enum;
    using GalriTra.Module.DAL.Enum.Mask;
    using GalriTra.Module.DAL.Factory;
    using GalriTra.Util.Extension;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    public class LiveDataModel : ViewModelBase{
        /// <summary>
        /// get or set the Date
        /// 获取或设置 数据时间
        /// </summary>
        DateTime time;
        /// <summary>
        /// get or set the MeterState
        /// 获取或设置 Meter State
        /// </summary>
        MeterMaskEnum meterState;
        /// <summary>
        /// get or set the MCUState
        /// 获取或设置 MCU State
        /// </summary>
        MCUMaskEnum mCUState;
        /// <summary>
        /// get or set the APUState
        /// 获取或设置 APU State
        /// </summary>
        APUMaskEnum aPUState;
        /// <summary>
        /// get or set the FPGAState
        /// 获取或设置 FPGA State
        /// </summary>
        FPGAMaskEnum fPGAState;
        /// <summary>
        /// get or set the CloudComState
        /// 获取或设置 CloudCom State
        /// </summary>
        CloudComMaskEnum cloudComState;
        /// <summary>
        /// get or set the CKSUM
        /// 获取或设置 CKSUM
        /// </summary>
        uint cksum;
        /// <summary>
        /// get or set the SWCksum
        /// 获取或设置 SWCksum
        /// </summary>
        uint[] sWCksum;
        /// <summary>
        /// get or set the InputState
        /// 获取或设置 InputState
        /// </summary>
        Input1MaskEnum[] inputStates;
        /// <summary>
        /// get or set the InputStateRTD
        /// 获取或设置 InputStateRTD
        /// </summary>
        RTDInputMaskEnum inputStateRTD;
        /// <summary>
        /// get or set the OutputState
        /// 获取或设置 OutputState
        /// </summary>
        Output1MaskEnum[] outputStates;
        /// <summary>
        /// get or set the NumSamp
        /// 获取或设置 NumSamp
        /// </summary>
        int numSamp;
        /// <summary>
        /// get or set the Pathname
        /// 获取或设置 Pathname 
        /// </summary>
        private string[] pathName;
        /// <summary>
        /// get or set the PATHSTATE
        /// 获取或设置 PATHSTATE
        /// </summary>
        int[] pathState;
        /// <summary>
        /// get or set the Events
        /// 获取或设置 Events
        /// </summary>
        int[] events;
        /// <summary>
        /// get or set the Percent Good
        /// 获取或设置 Percent Good
        /// </summary>
        float[] percentGood;
        /// <summary>
        /// get or set the SNRDn
        /// 获取或设置 SNRDn
        /// </summary>
        float[] sNRDn;
        /// <summary>
        /// get or set the SNRUp
        /// 获取或设置 SNRUp
        /// </summary>
        float[] sNRUp;
        /// <summary>
        /// get or set the GainDn
        /// 获取或设置 GainDn
        /// </summary>
        float[] aGCDn;
        /// <summary>
        /// get or set the GainUp
        /// 获取或设置 GainUp
        /// </summary>
        float[] aGCUp;
        /// <summary>
        /// get or set the Velocity
        /// 获取或设置 Velocity
        /// </summary>
        float[] velocity;
        /// <summary>
        /// get or set the VNorm
        /// 获取或设置 VNorm
        /// </summary>
        float[] vnorm;
        /// <summary>
        /// get or set the SOS
        /// 获取或设置 SOS
        /// </summary>
        float[] sos;
        /// <summary>
        /// get or set the Flow
        /// 获取或设置 Flow
        /// </summary>
        float[] flow;
        /// <summary>
        /// get or set the FCRecordData
        /// 获取或设置 FCRecordData
        /// </summary>
        float[] fCRecordData;
        /// <summary>
        /// get or set the flowWeighted
        /// 获取或设置 flowWeighted
        /// </summary>
        float[] flowWeighted;
        /// <summary>
        /// get or set the VOG
        /// 获取或设置 VOG
        /// </summary>
        float vOG;
        /// <summary>
        /// get or set the Totalizers
        /// 获取或设置 Totalizers
        /// </summary>
        double[] totalizers;
        /// <summary>
        /// get or set the BaseTotalizers
        /// 获取或设置 BaseTotalizers
        /// </summary>
        double[] baseTotalizers;
        /// <summary>
        /// get or set the Energys
        /// 获取或设置 Energys
        /// </summary>
        double[] energys;
        /// <summary>
        /// get or set the Mass
        /// 获取或设置 Mass
        /// </summary>
        double[] mass;
        /// <summary>
        /// get or set the Temperature
        /// 获取或设置 Temperature
        /// </summary>
        float temperature;
        /// <summary>
        /// get or set the pressure
        /// 获取或设置 pressure
        /// </summary>
        float pressure;
        /// <summary>
        /// get or set the CalorificValues
        /// 获取或设置 CalorificValues
        /// </summary>
        float calorificValues;
        /// <summary>
        /// get or set the MeterSOS
        /// 获取或设置 MeterSOS
        /// </summary>
        float meterSOS;
        /// <summary>
        /// get or set the AGASOS
        /// 获取或设置 AGAS SOS
        /// </summary>
        float aGASOS;
        /// <summary>
        /// get or set the PF
        /// 获取或设置 PF
        /// </summary>
        float pF;
        /// <summary>
        /// get or set the Swirl
        /// 获取或设置 Swirl
        /// </summary>
        float swirl;
        /// <summary>
        /// get or set the AR
        /// 获取或设置 AR
        /// </summary>
        float aR;
        /// <summary>
        /// get or set the PB
        /// 获取或设置 PB 
        /// </summary>
        float pB;
        /// <summary>
        /// get or set the time
        /// 获取或设置 时间
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Time")]
        public DateTime Time { 
            get => time;
            set => this.SetProperty(ref this.time, value); 
        }
        /// <summary>
        /// get or set the MeterState
        /// 获取或设置 MeterState
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_MeterState")]
        [JsonProperty(PropertyName = "MeterState")]
        public MeterMaskEnum MeterState { 
            get => meterState;
            set => this.SetProperty(ref this.meterState, value); 
        }
        /// <summary>
        /// get or set the MCUState
        /// 获取或设置 MCUState
        /// </summary>
        [JsonProperty(PropertyName = "MCUState")]
        public MCUMaskEnum MCUState { 
            get => mCUState;
            set => this.SetProperty(ref this.mCUState, value); 
        }
        /// <summary>
        /// get or set the APUState
        /// 获取或设置 APUState
        /// </summary>
        [JsonProperty(PropertyName = "APUState")]
        public APUMaskEnum APUState { 
            get => aPUState;
            set => this.SetProperty(ref this.aPUState, value); 
        }
        /// <summary>
        /// get or set the FPGAState
        /// 获取或设置 FPGAState
        /// </summary>
        [JsonProperty(PropertyName = "FPGAState")]
        public FPGAMaskEnum FPGAState { 
            get => fPGAState;
            set => this.SetProperty(ref this.fPGAState, value); 
        }

        /// <summary>
        /// get or set the CloudComState
        /// 获取或设置 CloudComState
        /// </summary>
        [JsonProperty(PropertyName = "CloudComState")]
        public CloudComMaskEnum CloudComState { 
            get => cloudComState;
            set => this.SetProperty(ref this.cloudComState, value); 
        }
        /// <summary>
        /// get or set the Cksum
        /// 获取或设置 Cksum
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Cksum")]
        public uint Cksum { 
            get => cksum;
            set => this.SetProperty(ref this.cksum, value); 
        }
        /// <summary>
        /// get or set the swChksum
        /// 获取或设置 swChksum
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_SWCksum")]
        [JsonProperty(PropertyName = "SWCksum")]
        public uint[] SWCksum { 
            get => sWCksum;
            // The change notification is raised under the property name SWCksum.
            set => this.SetProperty(ref this.sWCksum, value, "SWCksum"); 
        }
        /// <summary>
        /// get or set the inputState
        /// 获取或设置 inputState
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_InputStates")]
        [JsonProperty(PropertyName = "InputStates")]
        public Input1MaskEnum[] InputStates { 
            get => inputStates;
            // The change notification is raised under the property name InputStates.
            set => this.SetProperty(ref this.inputStates, value, "InputStates"); 
        }

        /// <summary>
        /// get or set the InputStateRTD
        /// 获取或设置 InputStateRTD
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_InputStateRTD")]
        [JsonProperty(PropertyName = "InputStateRTD")]
        public RTDInputMaskEnum InputStateRTD { 
            get => inputStateRTD;
            set => this.SetProperty(ref this.inputStateRTD, value); 
        }
        /// <summary>
        /// get or set the OutputState
        /// 获取或设置 OutputState
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_OutputStates")]
        [JsonProperty(PropertyName = "OutputStates")]
        public Output1MaskEnum[] OutputStates { 
            get => outputStates;
            set => this.SetProperty(ref this.outputStates, value); 
        }
        /// <summary>
        /// get or set the NumSamp
        /// 获取或设置 NumSamp
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_NumSamp")]
        [JsonProperty(PropertyName = "NumSamp")]
        public int NumSamp { 
            get => numSamp;
            set => this.SetProperty(ref this.numSamp, value); 
        }
        /// <summary>
        /// Gets the PathName
        /// </summary>
        [JsonIgnore]
        public string[] PathName {
            // Labels are rebuilt on every read from the current PathState length as P1, P2, and so
            // on. For example, 4 paths give P1 through P4. While PathState is null, the last
            // labels built, or null, are returned.
            get {
                if (!pathState.IsNull()) {
                    pathName = new string[pathState.Length];
                    for (int i = 0; i < pathState.Length; i++) {
                        pathName[i] = string.Format("P{0}", i + 1);
                    }
                }
                return pathName;
            }
        }
        /// <summary>
        /// get or set the PathState
        /// 获取或设置 PathState
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_PathState")]
        [JsonProperty(PropertyName = "PATHSTATE")]
        public int[] PathState { 
            get => pathState;
            set => this.SetProperty(ref this.pathState, value); 
        }
        /// <summary>
        /// get or set the Events
        /// 获取或设置 Events
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Events")]
        public int[] Events { 
            get => events;
            set => this.SetProperty(ref this.events, value); 
        }
        /// <summary>
        /// get or set the PercentGood
        /// 获取或设置 PercentGood
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_PercentGood")]
        public float[] PercentGood { 
            get => percentGood;
            set => this.SetProperty(ref this.percentGood, value); 
        }
        /// <summary>
        /// Gets the PercentGoodROUND
        /// </summary>
        [JsonIgnore]
        public float[] PercentGoodRound { get => this.PercentGood?.Select(i => Convert.ToSingle(Math.Round(i, 2))).ToArray(); }
        /// <summary>
        /// get or set the SNRDn
        /// 获取或设置 SNRDn
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_SNRDn")]
        public float[] SNRDn { 
            get => sNRDn;
            set => this.SetProperty(ref this.sNRDn, value); 
        }
        /// <summary>
        /// get or set the SNRUp
        /// 获取或设置 SNRUp
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_SNRUp")]
        public float[] SNRUp { 
            get => sNRUp;
            set => this.SetProperty(ref this.sNRUp, value); 
        }
        /// <summary>
        /// Gets the SNRDnROUND
        /// </summary>
        [JsonIgnore]
        public float[] SNRDnRound { get => this.SNRDn?.Select(i => Convert.ToSingle(Math.Round(i, 1))).ToArray(); }

        /// <summary>
        /// Gets the SNRUpROUND
        /// </summary>
        [JsonIgnore]
        public float[] SNRUpRound { get => this.SNRUp?.Select(i => Convert.ToSingle(Math.Round(i, 1))).ToArray(); }
        /// <summary>
        /// get or set the SNRAvg
        /// 获取或设置 SNRAvg
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_SNRAvg")]
        public float[] SNRAvg { get; set; }
        /// <summary>
        /// Gets or sets the TDOWN
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_TDOWN")]
        public float[] TDOWN { get; set; }
        /// <summary>
        /// Gets or sets the TUP
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_TUP")]
        public float[] TUP { get; set; }
        /// <summary>
        /// Gets or sets the DELTAT
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_DELTAT")]
        public float[] DELTAT { get; set; }
        /// <summary>
        /// get or set the StdDev
        /// 获取或设置 StdDev
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_StdDev")]
        public float[] StdDev { get; set; }
        /// <summary>
        /// get or set the StdDevPercent
        /// 获取或设置 StdDevPercent
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_StdDevPercent")]
        public float[] StdDevPercent { get; set; }
        /// <summary>
        /// get or set the DTDevLim
        /// 获取或设置 DTDevLim
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_DTDevLim")]
        public float[] DTDevLim { get; set; }
        /// <summary>
        /// Gets the TDOWNus
        /// </summary>
        [JsonIgnore]
        public float[] TDOWNus { get => this.TDOWN?.Select(i => Convert.ToSingle(Math.Round(i * 1000000, 3))).ToArray(); }

        /// <summary>
        /// Gets the TUPus
        /// </summary>
        [JsonIgnore]
        public float[] TUPus { get => this.TUP?.Select(i => Convert.ToSingle(Math.Round(i * 1000000, 3))).ToArray(); }
        /// <summary>
        /// Gets the DELTATus
        /// </summary>
        [JsonIgnore]
        public float[] DELTATus { get => this.DELTAT?.Select(i => Convert.ToSingle(Math.Round(i * 1000000, 4))).ToArray(); }

        /// <summary>
        /// get or set the AGCDn
        /// 获取或设置 AGCDn
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AGCDn")]
        [JsonProperty(PropertyName = "GainDn")]
        public float[] AGCDn { 
            get => aGCDn;
            set => this.SetProperty(ref this.aGCDn, value); 
        }
        /// <summary>
        /// get or set the AGCUp
        /// 获取或设置 AGCUp
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AGCUp")]
        [JsonProperty(PropertyName = "GainUp")]
        public float[] AGCUp { 
            get => aGCUp;
            set => this.SetProperty(ref this.aGCUp, value); 
        }
        /// <summary>
        /// get or set the GainAvg
        /// 获取或设置 GainAvg
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_GainAvg")]
        public float[] GainAvg { get; set; }
        /// <summary>
        /// get or set the Velocity
        /// 获取或设置 Velocity
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Velocity")]
        [JsonProperty(PropertyName = "VELOCITY")]
        public float[] Velocity { 
            get => velocity;
            // Also notifies VelocityWithUnit, because that value derives from this one.
            set => this.SetProperty(ref this.velocity, value, new string[] { "Velocity", "VelocityWithUnit" }); 
        }
        /// <summary>
        /// get or set the Vnorm
        /// 获取或设置 Vnorm
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Vnorm")]
        [JsonProperty(PropertyName = "Vnorm")]
        public float[] Vnorm { 
            get => vnorm;
            set => this.SetProperty(ref this.vnorm, value); 
        }
        /// <summary>
        /// get or set the SOS
        /// 获取或设置 SOS
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_SOS")]
        [JsonProperty(PropertyName = "SOS")]
        public float[] SOS { 
            get => sos;
            // Also notifies SOSWithUnit, because that value derives from this one. The name
            // notified first matches the property name.
            set => this.SetProperty(ref this.sos, value, new string[] { "SOS", "SOSWithUnit" }); 
        }
        /// <summary>
        /// Gets or sets the Vnorm0
        /// </summary>
        public float[] Vnorm0 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm1
        /// </summary>
        public float[] Vnorm1 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm2
        /// </summary>
        public float[] Vnorm2 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm3
        /// </summary>
        public float[] Vnorm3 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm4
        /// </summary>
        public float[] Vnorm4 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm5
        /// </summary>
        public float[] Vnorm5 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm6
        /// </summary>
        public float[] Vnorm6 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm7
        /// </summary>
        public float[] Vnorm7 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm8
        /// </summary>
        public float[] Vnorm8 { get; set; }
        /// <summary>
        /// Gets or sets the Vnorm9
        /// </summary>
        public float[] Vnorm9 { get; set; }
        /// <summary>
        /// get or set the Flow
        /// 获取或设置 Flow
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Flow")]
        [JsonProperty(PropertyName = "Flow")]
        public float[] Flow { 
            get => flow;
            set => this.SetProperty(ref this.flow, value, new string[] { "Flow", "FlowWithUnit" }); 
        }
        /// <summary>
        /// get or set the FCRecordData
        /// 获取或设置 FCRecordData
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_FCRecordData")]
        [JsonProperty(PropertyName = "FCRecordData")]
        public float[] FCRecordData { 
            get => fCRecordData;
            set => this.SetProperty(ref this.fCRecordData, value); 
        }
        /// <summary>
        /// get or set the FlowWeighted
        /// 获取或设置 FlowWeighted
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_FlowWeighted")]
        public float[] FlowWeighted { 
            get => flowWeighted;
            set => this.SetProperty(ref this.flowWeighted, value); 
        }
        /// <summary>
        /// get or set the VOG
        /// 获取或设置 VOG
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_VOG")]
        [JsonProperty(PropertyName = "MeterVelocity")]
        public float VOG { 
            get => vOG;
            set => this.SetProperty(ref this.vOG, value, new string[] { "VOG", "VOGWithUnit" }); 
        }
        /// <summary>
        /// get or set the Totalizers
        /// 获取或设置 Totalizers
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Totalizers")]
        [JsonProperty(PropertyName = "Totalizers")]
        public double[] Totalizers { 
            // Reads the raw array as value slots followed by one trailing divisor slot: when there
            // are at least 8 entries, each slot except the last is divided by (last + 1). For
            // example {100, 200, ..., 9} gives 10, 20, and so on. Arrays shorter than 8 are
            // returned unchanged, and that includes null.
            get {
                // The result always has exactly 8 slots, so a raw array longer than 9 entries
                // would overflow it in the loop below. A raw array of exactly 8 leaves the eighth
                // slot at zero.
                var val = new double[8];
                if (totalizers != null && totalizers.Length >= 8) {
                    for (int i = 0; i < totalizers.Length - 1; i++) {
                        // The + 1 keeps a stored divisor of zero from dividing by zero. A raw
                        // value of 0 in the last slot therefore yields the plain values.
                        val[i] = totalizers[i] / (totalizers[totalizers.Length - 1] + 1);
                    }
                }
                else val = totalizers;
                return val;
            }
            // Notifies the formatted view alongside the raw array. Setting a new value stores the
            // array reference as given.
            set => this.SetProperty(ref this.totalizers, value, new string[] { "Totalizers", "TotalizersWithUnit" }); 
        }
        /// <summary>
        /// get or set the BaseTotalizers
        /// 获取或设置 BaseTotalizers
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Base_Totalizers")]
        [JsonProperty(PropertyName = "BaseTotalizers")]
        public double[] BaseTotalizers { 
            // This getter divides the same way as Totalizers. It differs only on null: here the
            // getter returns an 8-slot zero array instead of null, so BaseTotalizersWithUnit
            // always yields eight strings.
            get {
                var val = new double[8];
                if (baseTotalizers != null && baseTotalizers.Length >= 8) {
                    for (int i = 0; i < baseTotalizers.Length - 1; i++) {
                        val[i] = baseTotalizers[i] / (baseTotalizers[baseTotalizers.Length - 1] + 1);
                    }
                }
                else {
                    if (baseTotalizers != null) {
                        val = baseTotalizers;
                    }
                }
                return val;
            }
            set => this.SetProperty(ref this.baseTotalizers, value, new string[] { "BaseTotalizers", "BaseTotalizersWithUnit" });
        }
        /// <summary>
        /// get or set the Energys
        /// 获取或设置 Energys
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Energys")]
        [JsonProperty(PropertyName = "Energys")]
        public double[] Energys { 
            // This getter uses the same value-plus-divisor rule as Totalizers. Null or short
            // arrays are passed through as they are.
            get {
                var val = new double[8];
                if (energys != null && energys.Length >= 8) {
                    for (int i = 0; i < energys.Length - 1; i++) {
                        val[i] = energys[i] / (energys[energys.Length - 1] + 1);
                    }
                }
                else val = energys;
                return val;
            }
            set => this.SetProperty(ref this.energys, value, new string[] { "Energys", "EnergysWithUnit" }); 
        }
        /// <summary>
        /// get or set the Mass
        /// 获取或设置 Mass
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Mass")]
        [JsonProperty(PropertyName = "Mass")]
        public double[] Mass { 
            // This getter uses the same value-plus-divisor rule as Totalizers. Null or short
            // arrays are passed through as they are.
            get {
                var val = new double[8];
                if (mass != null && mass.Length >= 8) {
                    for (int i = 0; i < mass.Length - 1; i++) {
                        val[i] = mass[i] / (mass[mass.Length - 1] + 1);
                    }
                }
                else val = mass;
                return val;
            }
            set => this.SetProperty(ref this.mass, value, new string[] { "Mass", "MassWithUnit" }); 
        }
        /// <summary>
        /// Gets or sets the TempMB
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_TempMB")]
        public float TempMB { get; set; }
        /// <summary>
        /// get or set the Temperature
        /// 获取或设置 Temperature
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Temperature")]
        [JsonProperty(PropertyName = "Temperature")]
        public float Temperature { 
            get => temperature;
            set => this.SetProperty(ref this.temperature, value, new string[] { "Temperature", "TemperatureWithUnit" }); 
        }
        /// <summary>
        /// get or set the Pressure
        /// 获取或设置 Pressure
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Pressure")]
        [JsonProperty(PropertyName = "Pressure")]
        public float Pressure { 
            get => pressure;
            set => this.SetProperty(ref this.pressure, value); 
        }
        /// <summary>
        /// get or set the CalorificValues
        /// 获取或设置 CalorificValues
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_CalorificValues")]
        [JsonProperty(PropertyName = "CalorificValues")]
        public float CalorificValues { 
            get => calorificValues;
            set => this.SetProperty(ref this.calorificValues, value); 
        }
        /// <summary>
        /// Gets or sets the ZFactor
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Z_Factor")]
        public float ZFactor { get; set; }
        /// <summary>
        /// Gets or sets the Zf
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Zf_Factor")]
        public float Zf { get; set; }
        /// <summary>
        /// Gets or sets the Zb
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Zb_Factor")]
        public float Zb { get; set; }
        /// <summary>
        /// Gets or sets the Density
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Density")]
        public float Density { get; set; }
        /// <summary>
        /// Gets or sets the CorrectDensity
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_CorrectDensity")]
        public float CorrectDensity { get; set; }
        /// <summary>
        /// Gets or sets the Viscosity
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Viscosity")]
        public float Viscosity { get; set; }
        /// <summary>
        /// Gets or sets the Reyn
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Reyn")]
        public float Reyn { get; set; }
        /// <summary>
        /// get or set the MeterSOS
        /// 获取或设置 MeterSOS
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_MeterSOS")]
        [JsonProperty(PropertyName = "MeterSOS")]
        public float MeterSOS { 
            get => meterSOS;
            set => this.SetProperty(ref this.meterSOS, value, new string[] { "MeterSOS", "MeterSOSWithUnit" }); 
        }
        /// <summary>
        /// get or set the AGAS SOS
        /// 获取或设置 AGAS SOS
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AGASOS")]
        [JsonProperty(PropertyName = "AGASOS")]
        public float AGASOS { 
            get => aGASOS;
            set => this.SetProperty(ref this.aGASOS, value, new string[] { "AGASOS", "AGASOSWithUnit" }); 
        }
        /// <summary>
        /// Gets or sets the MeterFactor
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_MeterFactor")]
        public float MeterFactor { get; set; }
        /// <summary>
        /// get or set the PF
        /// 获取或设置 PF
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_PF")]
        [JsonProperty(PropertyName = "PF")]
        public float PF { 
            get => pF;
            set => this.SetProperty(ref this.pF, value); 
        }
        /// <summary>
        /// get or set the Swirl
        /// 获取或设置 Swirl
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_Swirl")]
        [JsonProperty(PropertyName = "Swirl")]
        public float Swirl { 
            get => swirl;
            set => this.SetProperty(ref this.swirl, value); 
        }
        /// <summary>
        /// get or set the AR
        /// 获取或设置 AR
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AR")]
        [JsonProperty(PropertyName = "AR")]
        public float AR { 
            get => aR;
            set => this.SetProperty(ref this.aR, value); 
        }
        /// <summary>
        /// get or set the PB
        /// 获取或设置 PB
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_PB")]
        [JsonProperty(PropertyName = "PB")]
        public float PB { 
            get => pB;
            set => this.SetProperty(ref this.pB, value); 
        }
        /// <summary>
        /// get or set the AnalogInputValueEngineeringUnits
        /// 获取或设置 AnalogInputValueEngineeringUnits
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AnalogInputValueEngineeringUnits")]
        public float[] AnalogInputValueEngineeringUnits { 
            get;
            set; 
        }
        /// <summary>
        /// get or set the AnalogInputValueEUCali
        /// 获取或设置 AnalogInputValueEUCali
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AnalogInputValueEUCali")]
        public float[] AnalogInputValueEUCali { 
            get;
            set; 
        }
        /// <summary>
        /// get or set the ScaledAnalogInputValuemA
        /// 获取或设置 ScaledAnalogInputValuemA
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_ScaledAnalogInputValuemA")]
        public float[] ScaledAnalogInputValuemA { get; set; }
        /// <summary>
        /// get or set the RawAnalogInputValuemA
        /// 获取或设置 RawAnalogInputValuemA
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_RawAnalogInputValuemA")]
        public float[] RawAnalogInputValuemA { get; set; }
        /// <summary>
        /// get or set the RTDInputValue
        /// 获取或设置 RTDInputValue
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_RTDInputValue")]
        public float RTDInputValue { get; set; }
        /// <summary>
        /// get or set the RTDInputValueohms
        /// 获取或设置 RTDInputValueohms
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_RTDInputValueohms")]
        [JsonProperty(PropertyName = "RTDInputValue(ohms)")]
        public float RTDInputValueohms { get; set; }
        /// <summary>
        /// get or set the RawRTDInputValueohms
        /// 获取或设置 RawRTDInputValueohms
        /// </summary>
        [JsonProperty(PropertyName = "RawRTDInputValue(ohms)")]
        public float RawRTDInputValueohms { get; set; }
        /// <summary>
        /// Gets or sets the AnalogOutputValueEngineeringUnits
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_AnalogOutputValueEngineeringUnits")]
        public float[] AnalogOutputValueEngineeringUnits { get; set; }
        /// <summary>
        /// Gets or sets the ScaledAnalogOutputValuemA
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_ScaledAnalogOutputValuemA")]
        public float[] ScaledAnalogOutputValuemA { get; set; }
        /// <summary>
        /// Gets or sets the RawAnalogOutputValuemA
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_RawAnalogOutputValuemA")]
        public float[] RawAnalogOutputValuemA { get; set; }
        /// <summary>
        /// Gets or sets the FrequencyOutputValueHz
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_FrequencyOutputValueHz")]
        public float[] FrequencyOutputValueHz { get; set; }
        /// <summary>
        /// Gets or sets the GCData
        /// </summary>
        [Description("txt_Function_Diagnostic_LiveData_Export_GCData")]
        public float[] GCData { get; set; }
        private float[] gCDataPersent { get; set; }
        /// <summary>
        /// Gets the GCDataPersent
        /// </summary>
        public float[] GCDataPersent {
            // Scales each fraction by 100, so 0.85 becomes 85. Each read allocates a new array,
            // and null GCData gives null.
            get {
                if (GCData != null) {
                    gCDataPersent = new float[GCData.Length];
                    for (int i = 0; i < GCData.Length; i++) {
                        gCDataPersent[i] = GCData[i] * 100;
                    }
                    return gCDataPersent;
                }
                else return null;
            }
        }

        /// <summary>
        /// Gets the GCDataTotal
        /// </summary>
        public float GCDataTotal {
            // Sums the percentages, so a complete analysis comes to about 100. The result is 0
            // when GCData is null.
            get {
                float total = 0;
                if (GCDataPersent != null) {
                    foreach (float item in GCDataPersent) total += item;
                }
                return total;
            }
        }
        /// <summary>
        /// Gets or sets the CSQ
        /// </summary>
        public int CSQ { get; set; }
        #region WithUnit
        /// <summary>
        /// Gets the VelocityWithUnit
        /// </summary>
        [JsonIgnore]
        public float[] VelocityWithUnit {
            get {
                // Velocities are taken to be stored in m/s and converted with 1 m = 3.2808 ft =
                // 39.37 in. For example, 2 m/s gives 6.5616 ft/s. Any unit not listed leaves the
                // value as it is.
                var velocityWithUnit = Velocity?.Select(item => {
                    var val = item;
                    if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers) {
                        val = 3.2808f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers) {
                        val = 39.37f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers) {
                        val = item;
                    }
                    return Convert.ToSingle(Math.Round(val, 4));
                }).ToArray();
                return velocityWithUnit;
            }
        }
        /// <summary>
        /// Gets the VnormWithUnit
        /// </summary>
        [JsonIgnore]
        public float[] VnormWithUnit {
            get {
                var vnormWithUnit = Vnorm?.Select(item => {
                    var val = item;
                    if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers) {
                        val = 3.2808f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers) {
                        val = 39.37f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers) {
                        val = item;
                    }
                    return Convert.ToSingle(Math.Round(val, 4));
                }).ToArray();
                return vnormWithUnit;
            }
        }
        /// <summary>
        /// Gets the SOSWithUnit
        /// </summary>
        [JsonIgnore]
        public float[] SOSWithUnit {
            get {
                var sosWithUnit = SOS?.Select(item => {
                    var val = item;
                    if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers) {
                        val = 3.2808f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers) {
                        val = 39.37f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers) {
                        val = item;
                    }
                    // Speed of sound is rounded to 2 decimals, compared with 4 decimals for the
                    // velocities.
                    return Convert.ToSingle(Math.Round(val, 2));
                }).ToArray();
                return sosWithUnit;
            }
        }
        /// <summary>
        /// Gets the FlowWithUnit
        /// </summary>
        [JsonIgnore]
        public float[] FlowWithUnit {
            get {
                // Flow is taken to be in m3/h and converted with 35.3147 ft3 per m3. For example,
                // 10 gives 353.147. Other units pass through unchanged.
                var flowWithUnit = Flow?.Select(item => {
                    var val = item;
                    if (GlobalDataParameter.SystemSetting.FlowUnit == FlowUnitEnum.cubicfeetperhour) {
                        val = 35.3147f * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.FlowUnit == FlowUnitEnum.cubicmetersperhour) {
                        val = item;
                    }

                    return Convert.ToSingle(Math.Round(val, 4));
                }).ToArray();
                return flowWithUnit;
            }
        }
        /// <summary>
        /// Gets the VOGWithUnit
        /// </summary>
        [JsonIgnore]
        public float VOGWithUnit {
            get {
                float val = VOG;
                if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers) {
                    val = 3.2808f * VOG;
                }
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers) {
                    val = 39.37f * VOG;
                }
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers) {
                    val = VOG;
                }

                return Convert.ToSingle(Math.Round(val, 4));
            }
        }
        /// <summary>
        /// Gets the TotalizersWithUnit
        /// </summary>
        [JsonIgnore]
        public string[] TotalizersWithUnit {
            get {
                // Uses the flow unit setting for volume and formats with 4 fixed decimals in the
                // current culture. A null Totalizers gives null.
                var totalizersWithUnit = Totalizers?.Select(item => {
                    var val = item;
                    if (GlobalDataParameter.SystemSetting.FlowUnit == FlowUnitEnum.cubicfeetperhour) {
                        val = 35.3147 * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.FlowUnit == FlowUnitEnum.cubicmetersperhour) {
                        val = item;
                    }
                    return string.Format("{0:F4}", val);
                }).ToArray();
                return totalizersWithUnit;
            }
        }
        /// <summary>
        /// Gets the EnergysWithUnit
        /// </summary>
        [JsonIgnore]
        public string[] EnergysWithUnit {
            get {
                // No conversion is done here, only 4-decimal formatting in whatever unit the meter
                // stores.
                var energysWithUnit = Energys?.Select(item => {
                    return string.Format("{0:F4}", item);
                }).ToArray();
                return energysWithUnit;
            }
        }
        /// <summary>
        /// Gets the MassWithUnit
        /// </summary>
        [JsonIgnore]
        public string[] MassWithUnit {
            get {
                var massWithUnit = Mass?.Select(item => {
                    return string.Format("{0:F4}", item);
                }).ToArray();
                return massWithUnit;
            }
        }
        /// <summary>
        /// Gets the BaseTotalizersWithUnit
        /// </summary>
        public string[] BaseTotalizersWithUnit {
            get {
                var baseTotalizersWithUnit = BaseTotalizers?.Select(item => {
                    var val = item;
                    if (GlobalDataParameter.SystemSetting.FlowUnit == FlowUnitEnum.cubicfeetperhour) {
                        val = 35.3147 * item;
                    }
                    else if (GlobalDataParameter.SystemSetting.FlowUnit == FlowUnitEnum.cubicmetersperhour) {
                        val = item;
                    }
                    return string.Format("{0:F4}", val);
                }).ToArray();
                return baseTotalizersWithUnit;
            }
        }
        /// <summary>
        /// Gets the TemperatureWithUnit
        /// </summary>
        [JsonIgnore]
        public float TemperatureWithUnit {
            get {
                // Reads the backing field directly and takes it as Celsius. For example, 20 gives
                // 68 °F or 293.15 K.
                float val = temperature;
                if (GlobalDataParameter.SystemSetting.TemperatureUnit == TemperatureUnitEnum.F) {
                    val = temperature * 9 / 5 + 32;
                }
                else if (GlobalDataParameter.SystemSetting.TemperatureUnit == TemperatureUnitEnum.C) {
                    val = temperature;
                }
                else if (GlobalDataParameter.SystemSetting.TemperatureUnit == TemperatureUnitEnum.K) {
                    val = temperature + 273.15f;
                }

                return Convert.ToSingle(Math.Round(val, 2));
            }
        }
        /// <summary>
        /// Gets the CalorificValuesWithUnit
        /// </summary>
        [JsonIgnore]
        public float CalorificValuesWithUnit {
            get {
                // Takes the stored value as MJ/m3. For example, 38 MJ/m3 gives 38,000,000 J/m3 or
                // about 36,017 Btu/m3.
                float val = calorificValues;
                if (GlobalDataParameter.SystemSetting.CalorificValuesUnit == CalorificValuesUnitEnum.MJPerm3) {
                    val = calorificValues;
                }
                else if (GlobalDataParameter.SystemSetting.CalorificValuesUnit == CalorificValuesUnitEnum.JPerm3) {
                    val = calorificValues * 1000000;
                }
                else if (GlobalDataParameter.SystemSetting.CalorificValuesUnit == CalorificValuesUnitEnum.BtuPerm3) {
                    val = calorificValues * 947.817f;
                }
                return Convert.ToSingle(Math.Round(val, 2));
            }
        }

        /// <summary>
        /// Gets the MeterSOSWithUnit
        /// </summary>
        [JsonIgnore]
        public float MeterSOSWithUnit {
            get {
                float val = MeterSOS;
                if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers) {
                    val = 3.2808f * MeterSOS;
                }
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers) {
                    val = 39.37f * MeterSOS;
                }
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers) {
                    val = MeterSOS;
                }

                return Convert.ToSingle(Math.Round(val, 2));
            }
        }
        /// <summary>
        /// Gets the AGASOSWithUnit
        /// </summary>
        [JsonIgnore]
        public float AGASOSWithUnit {
            get {
                float val = AGASOS;
                if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.fPers) {
                    val = 3.2808f * AGASOS;
                }
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.inPers) {
                    val = 39.37f * AGASOS;
                }
                else if (GlobalDataParameter.SystemSetting.VelosityUnit == VelosityUnitEnum.mPers) {
                    val = AGASOS;
                }
                return Convert.ToSingle(Math.Round(val, 2));
            }
        }
        /// <summary>
        /// Gets the PressureWithUnit
        /// </summary>
        [JsonIgnore]
        public float PressureWithUnit {
            get {
                // Takes the stored value as kPa. For example, 100 kPa gives 14.5 psi, 1 bar, about
                // 1.0197 kgf/cm2 or 100,000 Pa.
                float val = Pressure;
                if (GlobalDataParameter.SystemSetting.PressureUnit == PressureUnitEnum.psig) {
                    val = 0.145f * Pressure;
                }
                else if (GlobalDataParameter.SystemSetting.PressureUnit == PressureUnitEnum.kgfPercm2) {
                    val = 0.0101972f * Pressure;
                }
                else if (GlobalDataParameter.SystemSetting.PressureUnit == PressureUnitEnum.bar) {
                    val = 0.01f * Pressure;
                }
                else if (GlobalDataParameter.SystemSetting.PressureUnit == PressureUnitEnum.kPa) {
                    val = Pressure;
                }
                else if (GlobalDataParameter.SystemSetting.PressureUnit == PressureUnitEnum.Pa) {
                    val = Pressure * 1000;
                }

                return Convert.ToSingle(Math.Round(val, 4));
            }
        }
        /// <summary>
        /// Gets the DensityWithUnit
        /// </summary>
        [JsonIgnore]
        public float DensityWithUnit {
            get {
                // Takes the stored value as kg/m3. For example, 800 kg/m3 gives 0.8 g/cc and about
                // 49.94 lb/ft3.
                float val = Density;
                if (GlobalDataParameter.SystemSetting.DensityUnit == DensityUnitEnum.gPercc) {
                    val = 0.001f * Density;
                }
                else if (GlobalDataParameter.SystemSetting.DensityUnit == DensityUnitEnum.kgPerm3) {
                    val = Density;
                }
                else if (GlobalDataParameter.SystemSetting.DensityUnit == DensityUnitEnum.API) {
                    // Treats kg/m3 divided by 1000 as specific gravity, so 800 gives 141.5/0.8 -
                    // 131.5 = 45.375. A density of zero divides by zero and gives infinity.
                    val = (141.5f / (val / 1000)) - 131.5f;
                }
                else if (GlobalDataParameter.SystemSetting.DensityUnit == DensityUnitEnum.ibPerCF) {
                    val = 0.06242796f * Density;
                }

                return Convert.ToSingle(Math.Round(val, 4));
            }
        }

        #region Unit
        /// <summary>
        /// Gets the VelocityUnit
        /// </summary>
        [JsonIgnore]
        public string VelocityUnit {
            get {
                // Unit labels are the Description text of the currently selected unit enum values.
                // They change as soon as the global setting changes, but nothing here raises a
                // change notification for them.
                return GlobalDataParameter.SystemSetting.VelosityUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the FlowUnit
        /// </summary>
        [JsonIgnore]
        public string FlowUnit {
            get {
                return GlobalDataParameter.SystemSetting.FlowUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the VolumeUnit
        /// </summary>
        [JsonIgnore]
        public string VolumeUnit {
            get {
                return GlobalDataParameter.SystemSetting.VolumeUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the TemperatureUnit
        /// </summary>
        [JsonIgnore]
        public string TemperatureUnit {
            get {
                return GlobalDataParameter.SystemSetting.TemperatureUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the CalorificValuesUnit
        /// </summary>
        [JsonIgnore]
        public string CalorificValuesUnit {
            get {
                return GlobalDataParameter.SystemSetting.CalorificValuesUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the PressureUnit
        /// </summary>
        [JsonIgnore]
        public string PressureUnit {
            get {
                return GlobalDataParameter.SystemSetting.PressureUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the DensityUnit
        /// </summary>
        [JsonIgnore]
        public string DensityUnit {
            get {
                return GlobalDataParameter.SystemSetting.DensityUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the EnergyUnit
        /// </summary>
        [JsonIgnore]
        public string EnergyUnit {
            get {
                return GlobalDataParameter.SystemSetting.EnergyUnit.GetDescription();
            }
        }
        /// <summary>
        /// Gets the MassUnit
        /// </summary>
        [JsonIgnore]
        public string MassUnit {
            get {
                return GlobalDataParameter.SystemSetting.MassUnit.GetDescription();
            }
        }
        #endregion
        #region Othe

        /// <summary>
        /// Gets the totalizers name
        /// </summary>
        [JsonIgnore]
        public string TotalizerName {
            get {
                // The volume unit label is wrapped in square brackets for use as a column or field
                // caption.
                return $"[{GlobalDataParameter.SystemSetting.VolumeUnit.GetDescription()}]";
            }
        }
        /// <summary>
        /// Gets the Energy name
        /// </summary>
        [JsonIgnore]
        public string EnergyName {
            get {
                return $"[{GlobalDataParameter.SystemSetting.EnergyUnit.GetDescription()}]";
            }
        }
        /// <summary>
        /// Gets the Mass name
        /// </summary>
        [JsonIgnore]
        public string MassName {
            get {
                return $"[{GlobalDataParameter.SystemSetting.MassUnit.GetDescription()}]";
            }
        }
        /// <summary>
        /// Gets or sets the PathCount
        /// </summary>
        [JsonIgnore]
        public int PathCount { get; set; }
        #endregion
        #endregion
        public LiveDataModel() {
        }
        /// <summary>
        /// Takes the values from a meter's live data JSON (keys as the JsonProperty names above).
        /// </summary>
        public LiveDataModel(JObject data) {
            using (var reader = data.CreateReader()) {
                JsonSerializer.Create(new JsonSerializerSettings { ObjectCreationHandling = ObjectCreationHandling.Replace }).Populate(reader, this);
            }
        }
        /// <summary>
        /// 取实时数
        /// </summary>
        /// <param name="historicalDatas"></param>
        /// <returns></returns>
        public static LiveDataModel GetLivedata(List<LiveDataModel> historicalDatas) {
            // Merges a series of snapshots into one. Quantities tied to the gas and to signal
            // quality are weighted by each snapshot's Flow[0]. The remaining quantities are plain
            // averages, and counters and checksums are taken from the newest snapshot. The list
            // must be non-empty, and every snapshot must carry every array used below with at
            // least the length of the first snapshot's array. Any null array throws.
            LiveDataModel result = new LiveDataModel();
            // Flow[0] serves both as each snapshot's weight and as the divisor in every weighted
            // average. For example, flows 2 and 6 with SNR 10 and 20 give (10*2 + 20*6) / 8 =
            // 17.5. When the flows sum to exactly zero, the merge falls back to a plain average so
            // it never divides by zero. Flows that are signed and cancel out while not summing to
            // exactly zero still divide by a small sum.
            float realFlow = historicalDatas.Sum(item => item.Flow[0]);//总流量

            // The merged snapshot is stamped with the time of merging, not with any source
            // snapshot's time.
            result.Time = DateTime.Now;
            // PercentGood is averaged without weighting, even though the signal values that follow
            // are flow-weighted.
            result.PercentGood = new float[historicalDatas[0].PercentGood.Length];
            for (int i = 0; i < historicalDatas[0].PercentGood.Length; i++) {
                result.PercentGood[i] = historicalDatas.Average(item => item.PercentGood[i]);
            }
            result.SNRDn = new float[historicalDatas[0].SNRDn.Length];
            for (int i = 0; i < historicalDatas[0].SNRDn.Length; i++) {
                result.SNRDn[i] = realFlow == 0 ? historicalDatas.Average(item => item.SNRDn[i]) : historicalDatas.Sum(item => item.SNRDn[i] * item.Flow[0]) / realFlow;
            }
            result.SNRUp = new float[historicalDatas[0].SNRUp.Length];
            for (int i = 0; i < historicalDatas[0].SNRUp.Length; i++) {
                result.SNRUp[i] = realFlow == 0 ? historicalDatas.Average(item => item.SNRUp[i]) : historicalDatas.Sum(item => item.SNRUp[i] * item.Flow[0]) / realFlow;
            }

            // Transit times and their spread are plain averages, not flow-weighted.
            result.TDOWN = new float[historicalDatas[0].TDOWN.Length];
            for (int i = 0; i < historicalDatas[0].TDOWN.Length; i++) {
                result.TDOWN[i] = historicalDatas.Average(item => item.TDOWN[i]);
            }
            result.TUP = new float[historicalDatas[0].TUP.Length];
            for (int i = 0; i < historicalDatas[0].TUP.Length; i++) {
                result.TUP[i] = historicalDatas.Average(item => item.TUP[i]);
            }
            result.DELTAT = new float[historicalDatas[0].DELTAT.Length];
            for (int i = 0; i < historicalDatas[0].DELTAT.Length; i++) {
                result.DELTAT[i] = historicalDatas.Average(item => item.DELTAT[i]);
            }
            result.StdDev = new float[historicalDatas[0].StdDev.Length];
            for (int i = 0; i < historicalDatas[0].StdDev.Length; i++) {
                result.StdDev[i] = historicalDatas.Average(item => item.StdDev[i]);
            }
            result.StdDevPercent = new float[historicalDatas[0].StdDevPercent.Length];
            for (int i = 0; i < historicalDatas[0].StdDevPercent.Length; i++) {
                result.StdDevPercent[i] = historicalDatas.Average(item => item.StdDevPercent[i]);
            }
            result.AGCDn = new float[historicalDatas[0].AGCDn.Length];
            for (int i = 0; i < historicalDatas[0].AGCDn.Length; i++) {
                result.AGCDn[i] = realFlow == 0 ? historicalDatas.Average(item => item.AGCDn[i]) : historicalDatas.Sum(item => item.AGCDn[i] * item.Flow[0]) / realFlow;
            }
            result.AGCUp = new float[historicalDatas[0].AGCUp.Length];
            for (int i = 0; i < historicalDatas[0].AGCUp.Length; i++) {
                result.AGCUp[i] = realFlow == 0 ? historicalDatas.Average(item => item.AGCUp[i]) : historicalDatas.Sum(item => item.AGCUp[i] * item.Flow[0]) / realFlow;
            }
            //Velocity
            result.Velocity = new float[historicalDatas[0].Velocity.Length];
            for (int i = 0; i < historicalDatas[0].Velocity.Length; i++) {
                result.Velocity[i] = realFlow == 0 ? historicalDatas.Average(item => item.Velocity[i]) : historicalDatas.Sum(item => item.Velocity[i] * item.Flow[0]) / realFlow;
            }
            result.Vnorm = new float[historicalDatas[0].Vnorm.Length];
            for (int i = 0; i < historicalDatas[0].Vnorm.Length; i++) {
                result.Vnorm[i] = realFlow == 0 ? historicalDatas.Average(item => item.Vnorm[i]) : historicalDatas.Sum(item => item.Vnorm[i] * item.Flow[0]) / realFlow;
            }
            result.SOS = new float[historicalDatas[0].SOS.Length];
            for (int i = 0; i < historicalDatas[0].SOS.Length; i++) {
                result.SOS[i] = realFlow == 0 ? historicalDatas.Average(item => item.SOS[i]) : historicalDatas.Sum(item => item.SOS[i] * item.Flow[0]) / realFlow;
            }
            // Flow itself is a plain average, so the merged Flow[0] is realFlow divided by the
            // number of snapshots.
            result.Flow = new float[historicalDatas[0].Flow.Length];
            for (int i = 0; i < historicalDatas[0].Flow.Length; i++) {
                result.Flow[i] = historicalDatas.Average(item => item.Flow[i]);
            }
            // When the first snapshot has no FlowWeighted array, one is built by flow-weighting
            // the raw per-path flow instead. Which branch runs is decided only by the first
            // snapshot.
            if (historicalDatas[0].FlowWeighted.IsNull()) {
                result.FlowWeighted = new float[historicalDatas[0].flow.Length];
                for (int i = 0; i < historicalDatas[0].flow.Length; i++) {
                    result.FlowWeighted[i] = realFlow == 0 ? historicalDatas.Average(item => item.flow[i]) : historicalDatas.Sum(item => item.flow[i] * item.Flow[0]) / realFlow;
                }
            }
            else {
                result.FlowWeighted = new float[historicalDatas[0].FlowWeighted.Length];
                for (int i = 0; i < historicalDatas[0].FlowWeighted.Length; i++) {
                    result.FlowWeighted[i] = realFlow == 0 ? historicalDatas.Average(item => item.FlowWeighted[i]) : historicalDatas.Sum(item => item.FlowWeighted[i] * item.Flow[0]) / realFlow;
                }
            }
            // Checksums, totalizers and the sample count are cumulative or identifying values, so
            // they come from the last snapshot in the list and are not averaged.
            result.Cksum = historicalDatas.Last().Cksum;
            result.SWCksum = historicalDatas.Last().SWCksum;
            result.VOG = realFlow == 0 ? historicalDatas.Average(item => item.VOG) : historicalDatas.Sum(item => item.VOG * item.Flow[0]) / realFlow;
            // These lines copy the raw stored arrays, so reading them back from the result
            // divides by the last slot once, as for the source snapshot.
            result.Totalizers = historicalDatas.Last().totalizers;
            result.BaseTotalizers = historicalDatas.Last().baseTotalizers;
            result.Energys = historicalDatas.Last().energys;
            result.Mass = historicalDatas.Last().mass;
            result.NumSamp = historicalDatas.Last().NumSamp;
            result.TempMB = realFlow == 0 ? historicalDatas.Average(item => item.TempMB) : historicalDatas.Sum(item => item.TempMB * item.Flow[0]) / realFlow;
            result.Temperature = realFlow == 0 ? historicalDatas.Average(item => item.Temperature) : historicalDatas.Sum(item => item.Temperature * item.Flow[0]) / realFlow;
            // Pressure, Density and Viscosity are plain averages, unlike the flow-weighted
            // Temperature and Z factors around them.
            result.Pressure = historicalDatas.Average(item => item.Pressure);
            result.ZFactor = realFlow == 0 ? historicalDatas.Average(item => item.ZFactor) : historicalDatas.Sum(item => item.ZFactor * item.Flow[0]) / realFlow;
            result.Zb = realFlow == 0 ? historicalDatas.Average(item => item.Zb) : historicalDatas.Sum(item => item.Zb * item.Flow[0]) / realFlow;
            result.Zf = realFlow == 0 ? historicalDatas.Average(item => item.Zf) : historicalDatas.Sum(item => item.Zf * item.Flow[0]) / realFlow;
            result.CalorificValues = realFlow == 0 ? historicalDatas.Average(item => item.CalorificValues) : historicalDatas.Sum(item => item.CalorificValues * item.Flow[0]) / realFlow;
            result.Density = historicalDatas.Average(item => item.Density);
            result.Viscosity = historicalDatas.Average(item => item.Viscosity);
            result.MeterSOS = realFlow == 0 ? historicalDatas.Average(item => item.MeterSOS) : historicalDatas.Sum(item => item.MeterSOS * item.Flow[0]) / realFlow;
            result.AGASOS = realFlow == 0 ? historicalDatas.Average(item => item.AGASOS) : historicalDatas.Sum(item => item.AGASOS * item.Flow[0]) / realFlow;
            result.MeterFactor = realFlow == 0 ? historicalDatas.Average(item => item.MeterFactor) : historicalDatas.Sum(item => item.MeterFactor * item.Flow[0]) / realFlow;
            result.PF = realFlow == 0 ? historicalDatas.Average(item => item.PF) : historicalDatas.Sum(item => item.PF * item.Flow[0]) / realFlow;
            result.Swirl = realFlow == 0 ? historicalDatas.Average(item => item.Swirl) : historicalDatas.Sum(item => item.Swirl * item.Flow[0]) / realFlow;
            result.AR = realFlow == 0 ? historicalDatas.Average(item => item.AR) : historicalDatas.Sum(item => item.AR * item.Flow[0]) / realFlow;
            result.PB = realFlow == 0 ? historicalDatas.Average(item => item.PB) : historicalDatas.Sum(item => item.PB * item.Flow[0]) / realFlow;
            // Of the analog and I/O readings, only the scaled analog inputs are merged. All other
            // I/O arrays, the GC data, the events and the remaining states stay at their defaults
            // in the result.
            result.ScaledAnalogInputValuemA = new float[historicalDatas[0].ScaledAnalogInputValuemA.Length];
            for (int i = 0; i < historicalDatas[0].ScaledAnalogInputValuemA.Length; i++) {
                result.ScaledAnalogInputValuemA[i] = historicalDatas.Average(item => item.ScaledAnalogInputValuemA[i]);
            }

            // The state flags are ORed across all snapshots, so a bit set in any one of them stays
            // set in the merged state.
            historicalDatas.ForEach(i => result.MeterState = i.MeterState | result.MeterState);
            // Each path's state is ORed over every snapshot. The result's array must exist before
            // the loop because the OR reads it back on every pass.
            result.PathState = new int[historicalDatas[0].PathState.Length];
            for (int i = 0; i < historicalDatas[0].PathState.Length; i++) {
                historicalDatas.ForEach(j => { result.PathState[i] = j.PathState[i] | result.pathState[i]; });
            }
            return result;
        }
    }
}
