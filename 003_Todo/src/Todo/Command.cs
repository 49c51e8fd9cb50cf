using System;

namespace Todo
{
    /// <summary>
    /// An undoable change. SavePoint marks the command that was newest when the file was saved.
    /// </summary>
    public abstract class Command
    {
        private Boolean _savePoint;

        public Boolean SavePoint
        {
            get { return _savePoint; }
            set { _savePoint = value; }
        }

        public abstract void Undo();
        public abstract void Redo();
    }
}
