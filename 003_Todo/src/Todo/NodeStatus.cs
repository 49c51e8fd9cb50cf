using System;

namespace Todo
{
    /// <summary>
    /// Status codes as SetImage and the icon menu number them: 1 Next Action, 2 Action, 3 On Hold,
    /// 4 Done, 5 Someday/Maybe. Alerts take Current and Waiting, and the option "Create alerts for
    /// Someday and On Hold actions." adds Someday and Done.
    /// </summary>
    public static class NodeStatus
    {
        /// <summary>
        /// Next Action.
        /// </summary>
        public const Int32 Waiting = 1;
        /// <summary>
        /// Action, the status of a new action.
        /// </summary>
        public const Int32 Current = 2;
        /// <summary>
        /// On Hold.
        /// </summary>
        public const Int32 Done = 3;
        /// <summary>
        /// Someday/Maybe.
        /// </summary>
        public const Int32 Someday = 5;
    }
}
