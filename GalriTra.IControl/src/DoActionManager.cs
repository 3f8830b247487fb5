/*
 * Keeps the undo and redo history as two stacks. PushUndo records an action. Undo pops the newest
 * action that can still be undone, reverts it and moves it to the redo stack if it can also be
 * redone. Redo does the same in the other direction, and Clear empties either stack or both.
 */
using System;
using System.Collections.Generic;
namespace GalriTra.IControl
{
    /// <summary>
    /// 动作管理
    /// </summary>
    public class DoActionManager:IDoActionManager
    {
        /// <summary>
        /// 撤销栈
        /// </summary>
        Stack<IUndo> _undoStack;
        /// <summary>
        /// 重做栈
        /// </summary>
        Stack<IRedo> _redoStack;

        public DoActionManager()
        {
            // 8 is only the starting capacity; both stacks grow as more actions are pushed.
            _undoStack = new Stack<IUndo>(8);
            _redoStack = new Stack<IRedo>(8);
        }

        /// <summary>
        /// 增加一个可撤销的动作
        /// </summary>
        /// <param name="undo"></param>
        public void PushUndo(IUndo undo)
        {
            this._undoStack.Push(undo);
        }

        /// <summary>
        /// 重做一个动作
        /// </summary>
        public IRedo Redo()
        {
            if (_redoStack.Count > 0)
            {
                // Entries whose CanRedo returns false are popped and dropped for good on the way
                // to the first valid one; null means none was left.
                IRedo redo = GetValidRedo();
                if (redo != null)
                {
                    redo.Redo();
                    // 如果可以撤销操作，则加入撤销操作
                    var undo = redo as IUndo;
                    // An action that is both IRedo and IUndo goes back onto the undo stack, unless
                    // an equal entry is already there.
                    if (undo != null && !this._undoStack.Contains(undo))
                        this._undoStack.Push(undo);
                    return redo;
                }
            }
            return null;
        }

        /// <summary>
        /// 撤销一个动作
        /// </summary>
        public IUndo Undo()
        {
            if (_undoStack.Count > 0)
            {
                // As in Redo, entries that cannot undo are discarded; the undone action is
                // returned, or null if none qualified.
                IUndo undo = GetValidUndo();
                if (undo != null)
                {
                    undo.Undo();
                    var redo = undo as IRedo;
                    // 如果可以重做操作，则加入重做操作
                    if (redo != null && !this._redoStack.Contains(redo))
                        this._redoStack.Push(redo);
                    return undo;
                }
            }
            return null;
        }

        /// <summary>
        /// 清除撤销/重做队列
        /// </summary>
        public void Clear(IDoTypes type = IDoTypes.ALL)
        {
            // Each flag is tested separately, so ALL (UNDO|REDO = 3) clears both stacks.
            if ((type & IDoTypes.REDO) == IDoTypes.REDO)
                _redoStack.Clear();
            if ((type & IDoTypes.UNDO) == IDoTypes.UNDO)
                _undoStack.Clear();
        }

        private IRedo GetValidRedo()
        {
            while (_redoStack.Count > 0)
            {
                var redo = _redoStack.Pop();
                if (redo.CanRedo())
                {
                    return redo;
                }
            }
            return null;
        }
        private IUndo GetValidUndo()
        {
            while (_undoStack.Count > 0)
            {
                var undo = _undoStack.Pop();
                if (undo.CanUndo())
                {
                    return undo;
                }
            }
            return null;
        }
    }
}
