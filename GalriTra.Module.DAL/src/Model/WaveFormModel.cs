using GalriTra.Base.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

namespace GalriTra.Module.DAL.Model
{
    /// <summary>
    /// The received waveforms of one path, upstream and downstream, as points (X in µs, Y the
    /// sample value), and what the waveform page draws over them: the signal detection
    /// thresholds, the arrival crossing points, the peaks and the spectra.
    /// </summary>
    public class WaveFormModel : ViewModelBase
    {
        private int path;
        private float[] thresholds = new float[0];

        /// <summary>
        /// The path the meter recorded (its channel A).
        /// </summary>
        public int Path { get => path; set => SetProperty(ref path, value); }

        public ObservableCollection<Point> UpDataItems { get; } = new ObservableCollection<Point>();

        public ObservableCollection<Point> DownDataItems { get; } = new ObservableCollection<Point>();

        /// <summary>
        /// The positive peaks of each trace from the first one reaching the detection threshold
        /// up to the largest one, in time order (see UpdateData).
        /// </summary>
        public List<PeakPercentItem> UpPeakPercentitems { get; private set; } = new List<PeakPercentItem>();

        public List<PeakPercentItem> DownPeakPercentitems { get; private set; } = new List<PeakPercentItem>();

        /// <summary>
        /// Amplitude spectra of the traces, X in Hz (see UpdateFourier).
        /// </summary>
        public ObservableCollection<Point> UpFourierItems { get; } = new ObservableCollection<Point>();

        public ObservableCollection<Point> DownFourierItems { get; } = new ObservableCollection<Point>();

        /// <summary>
        /// The three signal detection thresholds shown, as fractions of the largest peak; empty
        /// when none are shown.
        /// </summary>
        public float[] Thresholds { get => thresholds; private set => SetProperty(ref thresholds, value, nameof(Thresholds), nameof(ThresholdLines)); }

        /// <summary>
        /// The lines drawn for Thresholds across the traces: +threshold1..3, then -threshold1..3,
        /// each times the largest sample of both traces; empty lines when none are shown.
        /// </summary>
        public List<Point>[] ThresholdLines
        {
            get
            {
                var points = UpDataItems.Concat(DownDataItems).ToList();
                var levels = thresholds.Concat(thresholds.Select(t => -t)).ToList();
                return Enumerable.Range(0, 6).Select(i => i >= levels.Count || points.Count == 0 ? new List<Point>() : new List<Point>
                {
                    new Point(points.Min(p => p.X), levels[i] * points.Max(p => p.Y)),
                    new Point(points.Max(p => p.X), levels[i] * points.Max(p => p.Y)),
                }).ToArray();
            }
        }

        /// <summary>
        /// The arrival points on each trace at the measured transit times.
        /// </summary>
        public ObservableCollection<Point> UpCrossingPointItems { get; } = new ObservableCollection<Point>();

        public ObservableCollection<Point> DownCrossingPointItems { get; } = new ObservableCollection<Point>();

        /// <summary>
        /// Lists the peaks of both traces. A peak is a positive sample higher than the one before
        /// and not lower than the one after; the list starts at the first peak whose height,
        /// as a fraction of the largest peak, reaches threshold, and ends at the largest peak.
        /// </summary>
        public void UpdateData(float threshold)
        {
            UpPeakPercentitems = Peaks(UpDataItems, threshold);
            DownPeakPercentitems = Peaks(DownDataItems, threshold);
            OnPropertyChanged(nameof(UpPeakPercentitems), nameof(DownPeakPercentitems));
        }

        public void UpdateThreshold(float threshold1, float threshold2, float threshold3)
        {
            Thresholds = new float[] { threshold1, threshold2, threshold3 };
        }

        public void ClearThreshold()
        {
            Thresholds = new float[0];
        }

        /// <summary>
        /// Marks the samples at the up and down transit times (µs) on their traces, the value
        /// taken between the neighbouring samples. A time outside a trace marks nothing there.
        /// </summary>
        public void UpdateCrossingPoint(float upTime, float downTime)
        {
            AddCrossingPoint(UpDataItems, upTime, UpCrossingPointItems);
            AddCrossingPoint(DownDataItems, downTime, DownCrossingPointItems);
        }

        public void ClearUpdateCrossingPoint()
        {
            UpCrossingPointItems.Clear();
            DownCrossingPointItems.Clear();
        }

        /// <summary>
        /// Computes the single-sided amplitude spectrum of each trace by a discrete Fourier
        /// transform; the sample spacing is taken from the first two points.
        /// </summary>
        public void UpdateFourier()
        {
            Fourier(UpDataItems, UpFourierItems);
            Fourier(DownDataItems, DownFourierItems);
        }

        private static List<PeakPercentItem> Peaks(IList<Point> points, float threshold)
        {
            var peaks = new List<PeakPercentItem>();
            for (int i = 1; i < points.Count - 1; i++)
            {
                if (points[i].Y > 0 && points[i].Y > points[i - 1].Y && points[i].Y >= points[i + 1].Y)
                {
                    peaks.Add(new PeakPercentItem { Time = points[i].X, Value = points[i].Y });
                }
            }
            if (peaks.Count == 0)
            {
                return peaks;
            }
            double max = peaks.Max(p => p.Value);
            peaks.ForEach(p => p.Percent = p.Value / max);
            int first = peaks.FindIndex(p => p.Percent >= threshold);
            int last = peaks.FindIndex(p => p.Value == max);
            return first < 0 || first > last ? new List<PeakPercentItem>() : peaks.GetRange(first, last - first + 1);
        }

        private static void AddCrossingPoint(IList<Point> points, float time, ObservableCollection<Point> crossingPoints)
        {
            for (int i = 1; i < points.Count; i++)
            {
                if (points[i - 1].X <= time && time <= points[i].X)
                {
                    double part = points[i].X == points[i - 1].X ? 0 : (time - points[i - 1].X) / (points[i].X - points[i - 1].X);
                    crossingPoints.Add(new Point(time, points[i - 1].Y + part * (points[i].Y - points[i - 1].Y)));
                    return;
                }
            }
        }

        private static void Fourier(IList<Point> points, ObservableCollection<Point> spectrum)
        {
            spectrum.Clear();
            int n = points.Count;
            if (n < 2 || points[1].X <= points[0].X)
            {
                return;
            }
            double spacing = points[1].X - points[0].X;
            for (int k = 0; k <= n / 2; k++)
            {
                double re = 0, im = 0;
                for (int j = 0; j < n; j++)
                {
                    double angle = 2 * Math.PI * k * j / n;
                    re += points[j].Y * Math.Cos(angle);
                    im -= points[j].Y * Math.Sin(angle);
                }
                spectrum.Add(new Point(k * 1e6 / (n * spacing), 2 * Math.Sqrt(re * re + im * im) / n));
            }
        }
    }
}
