/*
 * Records a change to the tree's filter so it can be undone and redone. Only the Tag type restores
 * anything: its actor is a ToolStripButton whose Checked state is set to the new or old Boolean;
 * the other types change nothing here. Both directions end by calling Refilter(false) on the
 * owning form.
 */
using System;
using System.Windows.Forms;

namespace Todo
{
    public class FilterCommand : Command
    {
        #region Variables
        private Todo _todo;
        /// <summary>
        /// For the Tag type this must be a ToolStripButton and both values must be Booleans, or the
        /// casts in Redo and Undo throw.
        /// </summary>
        private Object _actor;
        private Object _newValue;
        private Object _oldValue;
        private FilterType _type;
        #endregion

        #region Public Methods
        public enum FilterType
        {
            Find,
            Tag,
            Date,
            Action
        }

        public FilterCommand(Todo todo, Object actor, Object newValue, Object oldValue, FilterType type)
        {
            _todo = todo;
            _actor = actor;
            _newValue = newValue;
            _oldValue = oldValue;
            _type = type;
        }
        // UndoRedo

        public override void Redo()
        {
            switch (_type)
            {
                case FilterType.Tag:
                    {
                        ((ToolStripButton)_actor).Checked = (Boolean)_newValue;
                    } break;
            }
            // Runs for every filter type, so the view is refiltered even when no control was
            // changed.
            _todo.Refilter(false);
        }

        public override void Undo()
        {
            switch (_type)
            {
                case FilterType.Tag:
                    {
                        ((ToolStripButton)_actor).Checked = (Boolean)_oldValue;
                    } break;
            }
            _todo.Refilter(false);
        }
        #endregion
    }
}
