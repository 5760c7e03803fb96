using System;
using System.Runtime.Serialization;

namespace commondatahandler
{
    public class ExceptionExtension
    {
        /// <summary>
        /// Nested inside ExceptionExtension, so callers name it as
        /// ExceptionExtension.MsToSQLiteMigrationException.
        /// </summary>
        [Serializable]
        public class MsToSQLiteMigrationException : Exception
        {
            public MsToSQLiteMigrationException()
            {
            }

            public MsToSQLiteMigrationException(string message)
                : base(message)
            {
            }

            public MsToSQLiteMigrationException(string message, Exception inner)
                : base(message, inner)
            {
            }

            /// <summary>
            /// Together with [Serializable], this lets the exception be rebuilt when it is
            /// deserialized.
            /// </summary>
            protected MsToSQLiteMigrationException(SerializationInfo info, StreamingContext context)
                : base(info, context)
            {
            }
        }
    }
}
