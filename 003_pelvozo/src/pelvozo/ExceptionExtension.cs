using System;
using System.Runtime.Serialization;

namespace pelvozo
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

        /// <summary>
        /// An XML file that is not a well-formed document; the reader's error is the inner exception.
        /// </summary>
        [Serializable]
        public class XmlConformanceException : Exception
        {
            public XmlConformanceException(string fileName, Exception inner)
                : base(string.Format("File \"{0}\" is not a well-formed XML document. {1}", fileName, inner.Message), inner)
            {
                FileName = fileName;
            }

            public string FileName { get; private set; }
        }

        /// <summary>
        /// The connection tool started for an iSupport request did not end in time.
        /// </summary>
        [Serializable]
        public class iSupportRequestTimeoutException : Exception
        {
        }

        /// <summary>
        /// The connection tool started for an iSupport request ended with a failure code.
        /// </summary>
        [Serializable]
        public class iSupportConnectivityException : Exception
        {
        }
    }
}
