/*
 * Animates each plot element of a chart from the size its predecessor had to its own size whenever
 * the chart re-renders. _dict keeps the latest element for every series/point index pair, so each
 * load compares against the previous rendering of that same point before storing itself.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF.C1Chart;
using System.ComponentModel.Composition;

namespace GalriTra.Module.Workbench.Chart.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCSwirlProfileChart : UserControl
    {
        private Dictionary<string, PlotElement> _dict = new Dictionary<string, PlotElement>();

        public UCSwirlProfileChart()
        {
            InitializeComponent();
        }

        private void DataSeries_PlotElementLoaded(object sender, EventArgs e)
        {
            PlotElement pe = (PlotElement)sender;

            string key = GetKey(pe);
            if (this._dict.ContainsKey(key))
            {
                PlotElement element = this._dict[key];
                Rect lodRt = element.RenderedGeometry.Bounds;
                Rect curRt = pe.RenderedGeometry.Bounds;
                // Requiring positive size keeps the scale divisions finite and also excludes
                // Rect.Empty, whose width and height are negative infinity.
                if (lodRt != curRt && curRt.Width > 0 && curRt.Height > 0)
                {
                    ScaleTransform _target = new ScaleTransform()
                    {
                        ScaleX = lodRt.Width / curRt.Width,
                        ScaleY = lodRt.Height / curRt.Height
                    };
                    pe.RenderTransform = _target;
                    // Scaling about the bottom-left corner keeps the element's base fixed while it
                    // animates from the old size back to scale 1.
                    pe.RenderTransformOrigin = new Point(0, 1);
                    DoubleAnimation animation_Xgrid = new DoubleAnimation()
                    {
                        To = 1
                    };
                    DoubleAnimation animation_Ygrid = new DoubleAnimation()
                    {
                        To = 1
                    };
                    _target.BeginAnimation(ScaleTransform.ScaleXProperty, animation_Xgrid);
                    _target.BeginAnimation(ScaleTransform.ScaleYProperty, animation_Ygrid);
                }
            }
            this._dict[key] = pe;
        }

        /// <summary>
        /// Series 0, point 2 yields "s0p2".
        /// </summary>
        private static string GetKey(PlotElement pe)
        {
            return string.Format("s{0}p{1}", pe.DataPoint.SeriesIndex, pe.DataPoint.PointIndex);
        }
    }
}
