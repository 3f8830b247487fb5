namespace GalriTra.Base.Windows
{
    /// <summary>
    /// The buttons of a WinMessageBox.
    /// </summary>
    public enum WinMessageBoxButtons
    {
        OK,
        OKCancel,
        YesNo,
        Yes,
    }
}
