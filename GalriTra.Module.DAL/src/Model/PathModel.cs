using GalriTra.Base.ViewModel;
using System;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// Parameters of one acoustic path as the initialization page edits them. The geometry of a
    /// device model's paths is read from tb_device_configuration (DataFactory.GetPathModels).
    /// </summary>
    public class PathModel : ViewModelBase
    {
        private string name;
        /// <summary>
        /// Label shown for the path, e.g. "Path 1".
        /// </summary>
        public string Name { get => name; set => SetProperty(ref name, value); }

        private float angle;
        /// <summary>
        /// Path angle in degrees; Theta is the same angle in radians.
        /// </summary>
        public float Angle { get => angle; set => SetProperty(ref angle, value, "Angle", "Theta"); }

        private float pathChordPosition;
        /// <summary>
        /// Chord position of the path.
        /// </summary>
        public float PathChordPosition { get => pathChordPosition; set => SetProperty(ref pathChordPosition, value); }

        private float lff;
        /// <summary>
        /// Path length.
        /// </summary>
        public float Lff { get => lff; set => SetProperty(ref lff, value); }

        private float pathWeight;
        /// <summary>
        /// Weight of the path in the flow sum.
        /// </summary>
        public float PathWeight { get => pathWeight; set => SetProperty(ref pathWeight, value); }

        private float designAngle;
        /// <summary>
        /// Design value of Angle for the device model.
        /// </summary>
        public float DesignAngle { get => designAngle; set => SetProperty(ref designAngle, value); }

        private float designPathChordPosition;
        /// <summary>
        /// Design value of PathChordPosition for the device model.
        /// </summary>
        public float DesignPathChordPosition { get => designPathChordPosition; set => SetProperty(ref designPathChordPosition, value); }

        private float designLff;
        /// <summary>
        /// Design value of Lff for the device model.
        /// </summary>
        public float DesignLff { get => designLff; set => SetProperty(ref designLff, value); }

        private float designPathWeight;
        /// <summary>
        /// Design value of PathWeight for the device model.
        /// </summary>
        public float DesignPathWeight { get => designPathWeight; set => SetProperty(ref designPathWeight, value); }

        private float frequency;
        /// <summary>
        /// Transducer frequency in kHz.
        /// </summary>
        public float Frequency { get => frequency; set => SetProperty(ref frequency, value); }

        private int pulsewidth;
        /// <summary>
        /// Half period of the pulse in ns.
        /// </summary>
        public int Pulsewidth { get => pulsewidth; set => SetProperty(ref pulsewidth, value); }

        private int npulses;
        /// <summary>
        /// Number of pulses.
        /// </summary>
        public int Npulses { get => npulses; set => SetProperty(ref npulses, value); }

        private float tau;
        /// <summary>
        /// Fixed delay.
        /// </summary>
        public float Tau { get => tau; set => SetProperty(ref tau, value); }

        private int rGE;
        /// <summary>
        /// Range gate start.
        /// </summary>
        public int RGE { get => rGE; set => SetProperty(ref rGE, value); }

        private float maxDT;
        /// <summary>
        /// Upper delta-T limit.
        /// </summary>
        public float MaxDT { get => maxDT; set => SetProperty(ref maxDT, value); }

        private float minDT;
        /// <summary>
        /// Lower delta-T limit.
        /// </summary>
        public float MinDT { get => minDT; set => SetProperty(ref minDT, value); }

        private float maxDTDev;
        /// <summary>
        /// Upper delta-T deviation limit.
        /// </summary>
        public float MaxDTDev { get => maxDTDev; set => SetProperty(ref maxDTDev, value); }

        private float minDTDev;
        /// <summary>
        /// Lower delta-T deviation limit.
        /// </summary>
        public float MinDTDev { get => minDTDev; set => SetProperty(ref minDTDev, value); }

        private float tupDev;
        /// <summary>
        /// Upstream time deviation limit.
        /// </summary>
        public float TupDev { get => tupDev; set => SetProperty(ref tupDev, value); }

        private float tdownDev;
        /// <summary>
        /// Downstream time deviation limit.
        /// </summary>
        public float TdownDev { get => tdownDev; set => SetProperty(ref tdownDev, value); }

        private float vnorm0;
        /// <summary>
        /// Velocity normalisation factor 0.
        /// </summary>
        public float Vnorm0 { get => vnorm0; set => SetProperty(ref vnorm0, value); }

        private float vnorm1;
        /// <summary>
        /// Velocity normalisation factor 1.
        /// </summary>
        public float Vnorm1 { get => vnorm1; set => SetProperty(ref vnorm1, value); }

        private float vnorm2;
        /// <summary>
        /// Velocity normalisation factor 2.
        /// </summary>
        public float Vnorm2 { get => vnorm2; set => SetProperty(ref vnorm2, value); }

        private float vnorm3;
        /// <summary>
        /// Velocity normalisation factor 3.
        /// </summary>
        public float Vnorm3 { get => vnorm3; set => SetProperty(ref vnorm3, value); }

        private float vnorm4;
        /// <summary>
        /// Velocity normalisation factor 4.
        /// </summary>
        public float Vnorm4 { get => vnorm4; set => SetProperty(ref vnorm4, value); }

        private float vnorm5;
        /// <summary>
        /// Velocity normalisation factor 5.
        /// </summary>
        public float Vnorm5 { get => vnorm5; set => SetProperty(ref vnorm5, value); }

        private float vnorm6;
        /// <summary>
        /// Velocity normalisation factor 6.
        /// </summary>
        public float Vnorm6 { get => vnorm6; set => SetProperty(ref vnorm6, value); }

        private float vnorm7;
        /// <summary>
        /// Velocity normalisation factor 7.
        /// </summary>
        public float Vnorm7 { get => vnorm7; set => SetProperty(ref vnorm7, value); }

        private float vnorm8;
        /// <summary>
        /// Velocity normalisation factor 8.
        /// </summary>
        public float Vnorm8 { get => vnorm8; set => SetProperty(ref vnorm8, value); }

        private float vnorm9;
        /// <summary>
        /// Velocity normalisation factor 9.
        /// </summary>
        public float Vnorm9 { get => vnorm9; set => SetProperty(ref vnorm9, value); }

        private float maxGain;
        /// <summary>
        /// Gain alarm limit.
        /// </summary>
        public float MaxGain { get => maxGain; set => SetProperty(ref maxGain, value); }

        private float currentGain;
        /// <summary>
        /// Average gain last read from the meter.
        /// </summary>
        public float CurrentGain { get => currentGain; set => SetProperty(ref currentGain, value); }

        private float zero;
        /// <summary>
        /// Zero offset (delta-T at no flow).
        /// </summary>
        public float Zero { get => zero; set => SetProperty(ref zero, value); }

        private float zeroMax;
        /// <summary>
        /// Largest delta-T of the zero-meter samples.
        /// </summary>
        public float ZeroMax { get => zeroMax; set => SetProperty(ref zeroMax, value); }

        private float zeroMin;
        /// <summary>
        /// Smallest delta-T of the zero-meter samples.
        /// </summary>
        public float ZeroMin { get => zeroMin; set => SetProperty(ref zeroMin, value); }

        private float zeroStandardDeviation;
        /// <summary>
        /// Standard deviation of the zero-meter samples.
        /// </summary>
        public float ZeroStandardDeviation { get => zeroStandardDeviation; set => SetProperty(ref zeroStandardDeviation, value); }

        private float thresh1;
        /// <summary>
        /// Signal detection threshold 1.
        /// </summary>
        public float Thresh1 { get => thresh1; set => SetProperty(ref thresh1, value); }

        private float thresh2;
        /// <summary>
        /// Signal detection threshold 2.
        /// </summary>
        public float Thresh2 { get => thresh2; set => SetProperty(ref thresh2, value); }

        private float thresh3;
        /// <summary>
        /// Signal detection threshold 3.
        /// </summary>
        public float Thresh3 { get => thresh3; set => SetProperty(ref thresh3, value); }

        private float sOS;
        /// <summary>
        /// Speed of sound last read for the path.
        /// </summary>
        public float SOS { get => sOS; set => SetProperty(ref sOS, value); }

        private float calibrationLff;
        /// <summary>
        /// Path length calibrated from the speed of sound; 0 when not calibrated.
        /// </summary>
        public float CalibrationLff { get => calibrationLff; set => SetProperty(ref calibrationLff, value); }

        private bool isChangeZero = true;
        /// <summary>
        /// Whether zero-meter calibration changes this path.
        /// </summary>
        public bool IsChangeZero { get => isChangeZero; set => SetProperty(ref isChangeZero, value); }

        private bool isChangePathLength = true;
        /// <summary>
        /// Whether path length calibration changes this path.
        /// </summary>
        public bool IsChangePathLength { get => isChangePathLength; set => SetProperty(ref isChangePathLength, value); }

        /// <summary>
        /// Angle in radians.
        /// </summary>
        public float Theta => Convert.ToSingle(Angle * Math.PI / 180);
    }
}
