/*
 * Checks DoActionManager's two stacks using Step, a test action that logs each Undo and Redo and
 * reports its Valid flag from both CanUndo and CanRedo.
 */
using GalriTra.IControl;
using System.Collections.Generic;
using Xunit;

namespace GalriTra.Tests
{
    public class IControlTests
    {
        private class Step : IUndo, IRedo
        {
            public List<string> Log;
            public string Name;
            public bool Valid = true;
            public void Undo() => Log.Add("undo " + Name);
            public void Redo() => Log.Add("redo " + Name);
            public bool CanUndo() => Valid;
            public bool CanRedo() => Valid;
        }

        [Fact]
        public void UndoRedoMovesActionsBetweenStacksAndDropsStaleOnes()
        {
            var log = new List<string>();
            var manager = new DoActionManager();
            var first = new Step { Log = log, Name = "a" };
            var second = new Step { Log = log, Name = "b" };
            manager.PushUndo(first);
            manager.PushUndo(second);

            Assert.Same(second, manager.Undo());
            Assert.Same(second, manager.Redo());
            second.Valid = false;
            // After Redo, second is back on the undo stack but now invalid, so Undo passes over it
            // to first and the log gains only "undo a"; the next Undo returns null because nothing
            // valid is left.
            Assert.Same(first, manager.Undo());
            Assert.Null(manager.Undo());
            Assert.Equal(new[] { "undo b", "redo b", "undo a" }, log);
        }
    }
}
