/*
 * Declares a serializable, internal exception type that adds no members of its own; each
 * constructor only forwards an optional message, inner exception or serialization data to
 * Exception.
 */
using System;
using System.Runtime.Serialization;

namespace SolroNor.Source.Utils2.Protocol
{
    [Serializable]
    class FendevikProtocol2Exception : Exception
    {
        public FendevikProtocol2Exception()
        {
        }

        public FendevikProtocol2Exception(string message) : base(message)
        {
        }

        public FendevikProtocol2Exception(string message, Exception inner) : base(message, inner)
        {
        }

        /// <summary>
        /// Lets a serializer rebuild the exception, with the base class restoring its stored state.
        /// </summary>
        protected FendevikProtocol2Exception(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
