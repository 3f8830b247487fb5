// Stand-in for C1.Chart.ChartType (ComponentOne, not served by any registry here).
namespace C1.Chart
{
    /// <summary>
    /// How a chart draws its series: bars from zero, lines through the points, or markers.
    /// </summary>
    public enum ChartType
    {
        Column,
        Line,
        Scatter,
    }
}
