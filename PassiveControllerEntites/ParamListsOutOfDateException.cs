/*
 * Serializable exception type with the usual empty, message and message-plus-inner constructors
 * and no data of its own.
 */
using System;

namespace PassiveControllerEntites
{
    [Serializable]
    public class ParamListsOutOfDateException : Exception
    {
        public ParamListsOutOfDateException() { }
        public ParamListsOutOfDateException (string message) : base(message) { }
        public ParamListsOutOfDateException(string message, Exception inner) : base(message, inner) { }
    }
}
