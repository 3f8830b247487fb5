using System;

namespace GalriTra.IControl
{
    /// <summary>
    /// Undo and Redo return null when no valid action exists.
    /// </summary>
    public interface IDoActionManager
    {
        /// <summary>
        /// 增加一个可撤销的动作
        /// </summary>
        /// <param name="undo"></param>
        void PushUndo(IUndo undo);
        /// <summary>
        /// 重做
        /// </summary>
        IRedo Redo();
        /// <summary>
        /// 撤销
        /// </summary>
        IUndo Undo();
        /// <summary>
        /// 清除撤销/重做队列
        /// </summary>
        /// <param name="type"></param>
        void Clear(IDoTypes type = IDoTypes.ALL);
    }
    /// <summary>
    /// 堆栈选项
    /// </summary>
    [Flags]
    public enum IDoTypes
    {
        /// <summary>
        /// Powers of two so values combine with | and test with &amp;.
        /// </summary>
        UNDO = 1 << 0,
        REDO = 1 << 1,
        ALL = UNDO | REDO,
    }
}
