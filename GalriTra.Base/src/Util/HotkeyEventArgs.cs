using System;
using System.Windows.Input;

namespace GalriTra.Base.Util
{
    /// <summary>
    /// A key press: the modifiers held and the key pressed (None when the key is itself a
    /// modifier).
    /// </summary>
    public class HotkeyEventArgs : EventArgs
    {
        public HotkeyEventArgs(ModifierKeys ctrlKeys, System.Windows.Forms.Keys key)
        {
            CtrlKeys = ctrlKeys;
            Key = key;
        }

        public ModifierKeys CtrlKeys { get; }

        public System.Windows.Forms.Keys Key { get; }
    }
}
