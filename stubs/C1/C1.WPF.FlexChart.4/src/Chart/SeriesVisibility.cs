// Stand-in for C1.Chart.SeriesVisibility (ComponentOne, not served by any registry here).
namespace C1.Chart
{
    /// <summary>
    /// Whether a series is drawn.
    /// </summary>
    public enum SeriesVisibility
    {
        Visible,
        Hidden,
    }
}
