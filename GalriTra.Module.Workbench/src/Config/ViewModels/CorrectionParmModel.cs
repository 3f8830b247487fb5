namespace GalriTra.Module.Workbench.Config.ViewModels
{
    using GalriTra.Base.ViewModel;

    /// <summary>
    /// 修正参数
    /// </summary>
    public class CorrectionParmModel : ViewModelBase
    {
        /// <summary>
        /// 索引
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        private int index;

        /// <summary>
        /// Q
        /// </summary>
        /// <value>
        /// The q.
        /// </value>
        private float q;

        /// <summary>
        /// 误差
        /// </summary>
        /// <value>
        /// The error value.
        /// </value>
        private float errorValue;

        /// <summary>
        /// 计算的新误差
        /// </summary>
        /// <value>
        /// The error value new.
        /// </value>
        public float ErrorValueNew { get; set; }

        /// <summary>
        /// The factor old
        /// </summary>
        public float FactorOld { get; set; }

        /// <summary>
        /// The factor
        /// </summary>
        public float Factor { get; set; }

        /// <summary>
        /// The velocity
        /// </summary>
        public float Velocity { get; set; }

        /// <summary>
        /// EIEF
        /// </summary>
        /// <value>
        /// The eief.
        /// </value>
        private float eief;
        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>
        /// The index.
        /// </value>
        public int Index
        {
            get
            {
                return index;
            }

            set
            {
                // SetProperty raises PropertyChanged only through the name passed here, so the
                // string must match the property name.
                this.SetProperty(ref index, value, "Index");
            }
        }
        /// <summary>
        /// Gets or sets the q.
        /// </summary>
        /// <value>
        /// The q.
        /// </value>
        public float Q
        {
            get
            {
                return q;
            }

            set
            {
                // Changing Q also changes Qvi, but only the "Q" notification is raised here.
                this.SetProperty(ref q, value, "Q");
            }
        }
        /// <summary>
        /// Gets or sets the error value.
        /// </summary>
        /// <value>
        /// The error value.
        /// </value>
        public float ErrorValue
        {
            get
            {
                return errorValue;
            }

            set
            {
                // Bindings to ErrorValueWithoutPercent and Qvi get no notification from this
                // setter, so views showing them are not refreshed by it.
                this.SetProperty(ref errorValue, value, "ErrorValue");
            }
        }

        /// <summary>
        /// 之前偏差系数计算得来的EIEF
        /// </summary>
        /// <value>
        /// The eief.
        /// </value>
        public float EiefWithoutBiasFactor { get; set; }

        /// <summary>
        /// Gets or sets the eief.
        /// </summary>
        /// <value>
        /// The eief.
        /// </value>
        public float Eief
        {
            get
            {
                return eief;
            }

            set
            {
                this.SetProperty(ref eief, value, "Eief");
            }
        }

        /// <summary>
        /// Gets or sets the error value without percent.
        /// </summary>
        /// <value>
        /// The error value without percent.
        /// </value>
        public float ErrorValueWithoutPercent
        {
            get
            {
                // ErrorValue holds a percentage, so this returns the plain fraction; an ErrorValue
                // of 2.5 gives 0.025.
                return ErrorValue / 100f;
            }

            set
            {
                // Writes through ErrorValue so that its change notification is raised; this
                // property raises none of its own.
                this.ErrorValue = value * 100f;
            }
        }

        /// <summary>
        /// QVI
        /// </summary>
        /// <value>
        /// The qvi.
        /// </value>
        public float Qvi
        {
            // Q scaled by one plus the fractional error; Q of 100 with ErrorValue of 2.5 gives 100
            // * 1.025 = 102.5. It is computed on each read and raises no change notification when
            // Q or ErrorValue changes.
            get { return Q * (this.ErrorValueWithoutPercent + 1); }
        }
    }
}
