using GalriTra.Base.ViewModel;
using GalriTra.Module.DAL.Enum;
using Newtonsoft.Json;
using System;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// One row of the Modbus master device table: which register of which slave is read and how
    /// its value is taken.
    /// </summary>
    public class ModbusModel : ViewModelBase
    {
        private string description;
        private int slaveAddress;
        private FunctionCodeEnum functionCode;
        private int startAddr;
        private bool isEnable;
        private DataTypeEnum dataType;
        private string unit;
        private float defaultValue;
        private float minValue;
        private float maxValue;
        private bool isRepetitive;

        public string Description { get => description; set => SetProperty(ref description, value); }

        public int SlaveAddress { get => slaveAddress; set => SetProperty(ref slaveAddress, value); }

        public FunctionCodeEnum FunctionCode { get => functionCode; set => SetProperty(ref functionCode, value); }

        public int StartAddr { get => startAddr; set => SetProperty(ref startAddr, value); }

        public bool IsEnable { get => isEnable; set => SetProperty(ref isEnable, value); }

        public DataTypeEnum DataType { get => dataType; set => SetProperty(ref dataType, value, nameof(DataType), nameof(RegCount)); }

        public string Unit { get => unit; set => SetProperty(ref unit, value); }

        public float DefaultValue { get => defaultValue; set => SetProperty(ref defaultValue, value); }

        public float MinValue { get => minValue; set => SetProperty(ref minValue, value); }

        public float MaxValue { get => maxValue; set => SetProperty(ref maxValue, value); }

        /// <summary>
        /// The 16-bit registers a value of DataType takes: 2 for long and float, 4 for double,
        /// otherwise 1.
        /// </summary>
        [JsonIgnore]
        public int RegCount
        {
            get
            {
                if (DataType >= DataTypeEnum.DobuleABCDEFGH)
                    return 4;
                if (DataType >= DataTypeEnum.LongABCD)
                    return 2;
                return 1;
            }
        }

        /// <summary>
        /// Set when the row's registers overlap those of another row.
        /// </summary>
        [JsonIgnore]
        public bool IsRepetitive { get => isRepetitive; set => SetProperty(ref isRepetitive, value); }
    }
}
