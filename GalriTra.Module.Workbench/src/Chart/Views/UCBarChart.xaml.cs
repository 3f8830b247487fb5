/*
 * Colours a chart's plot elements by membership in two name groups and animates each element from
 * its previous size to its new one when the chart re-renders. Both load handlers look up the last
 * element drawn for the same series and point index in _dict; if its bounds differ, the new
 * element starts scaled to the old size and animates back to full size, then replaces the stored
 * entry. The DataSeries handler also picks the fill group, while the XY handler hides zero-valued
 * points.
 */
using GalriTra.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using C1.WPF.C1Chart;
using System.ComponentModel.Composition;
using GalriTra.Util.Extension;

namespace GalriTra.Module.Workbench.Chart.Views
{
    [Export]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class UCBarChart : UserControl
    {
        /// <summary>
        /// Holds the most recent element per series/point key for both handlers; entries are
        /// overwritten, never removed.
        /// </summary>
        private Dictionary<string, PlotElement> _dict = new Dictionary<string, PlotElement>();
        string[] planeA = { "P1", "P2", "P3", "P4" };
        string[] planeB = { "P5", "P6", "P7", "P8" };

        public UCBarChart()
        {
            InitializeComponent();
        }

        private void DataSeries_PlotElementLoaded(object sender, EventArgs e)
        {
            List<string> strs = new List<string>();
            foreach (var item in chartData.ItemNames)
            {
                strs.Add((string)item);
            }
            if(!CommonExtension.IsNull(strs))
            {
                if(strs.Count > 0)
                {
                    // If the first item name is "P6", both groups switch to three names each; the
                    // switch is one-way, as nothing here restores the four-name arrays.
                    if (strs[0] == "P6")
                    {
                        planeA = new string[] { "P1", "P2", "P3" };
                        planeB = new string[] { "P4", "P5", "P6" };
                    }
                }
            }
            PlotElement pe = (PlotElement)sender;
            // A name found in neither group keeps its existing fill.
            if(planeA.Contains(pe.DataPoint.Name))
            {
                pe.Fill = GalriTra.Resource.Brushes.Brush_LiveData_planeA;
            }
            if (planeB.Contains(pe.DataPoint.Name))
            {
                pe.Fill = GalriTra.Resource.Brushes.Brush_LiveData_planeB;
            }

            string key = GetKey(pe);
            if (this._dict.ContainsKey(key))
            {
                PlotElement element = this._dict[key];
                Rect lodRt = element.RenderedGeometry.Bounds;
                Rect curRt = pe.RenderedGeometry.Bounds;
                // The zero checks keep the scale divisions finite. Example: old bounds 40×100 and
                // new bounds 40×50 give ScaleX 1 and ScaleY 2, so the element first appears at its
                // old height and shrinks to its new one.
                if (lodRt != curRt && curRt.Width != 0 && curRt.Height != 0)
                {
                    // RenderTransform.
                    ScaleTransform _target = new ScaleTransform()
                    {
                        ScaleX = lodRt.Width / curRt.Width,
                        ScaleY = lodRt.Height / curRt.Height
                    };
                    pe.RenderTransform = _target;
                    // Origin (0, 1) is the element's bottom-left corner, so the size change grows
                    // or shrinks from the baseline instead of from the top.
                    pe.RenderTransformOrigin = new Point(0, 1);
                    // No From is set, so each animation runs from the current scale to 1 over
                    // WPF's default one-second duration.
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
            // Stored after the comparison so the next load of this point compares against this
            // element.
            this._dict[key] = pe;
        }

        /// <summary>
        /// Series 1, point 3 gives "s1p3"; keys depend only on indices, not on names or values.
        /// </summary>
        private static string GetKey(PlotElement pe)
        {
            return string.Format("s{0}p{1}", pe.DataPoint.SeriesIndex, pe.DataPoint.PointIndex);
        }

        private void XYDataSeries_PlotElementLoaded(object sender, EventArgs e)
        {
            PlotElement pe = (PlotElement)sender;
            // Zero-value points are made transparent but still take part in the size animation.
            if (pe.DataPoint.Value == 0)
                pe.Fill = System.Windows.Media.Brushes.Transparent;
            string key = GetKey(pe);
            if (this._dict.ContainsKey(key))
            {
                PlotElement element = this._dict[key];
                Rect lodRt = element.RenderedGeometry.Bounds;
                Rect curRt = pe.RenderedGeometry.Bounds;
                if (lodRt != curRt && curRt.Width != 0 && curRt.Height != 0)
                {
                    // RenderTransform.
                    ScaleTransform _target = new ScaleTransform()
                    {
                        ScaleX = lodRt.Width / curRt.Width,
                        ScaleY = lodRt.Height / curRt.Height
                    };
                    pe.RenderTransform = _target;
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
    }
}
