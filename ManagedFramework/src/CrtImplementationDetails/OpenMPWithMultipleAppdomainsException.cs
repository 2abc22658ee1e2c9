/*
 * Exception type with no message of its own; the protected constructor lets serialization rebuild
 * it from SerializationInfo.
 */
using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : Exception
	{
		protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

        public OpenMPWithMultipleAppdomainsException()
		{
		}
	}
}
