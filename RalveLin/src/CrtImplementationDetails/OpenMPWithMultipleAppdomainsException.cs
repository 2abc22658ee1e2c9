/*
 * Declares an exception with only two constructors. The protected one rebuilds an instance from
 * serialized data.
 */
using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails {
[ Serializable, ]
internal class OpenMPWithMultipleAppdomainsException: Exception
{

	protected OpenMPWithMultipleAppdomainsException( SerializationInfo info, StreamingContext context )
		: base( info, context ) { }
	


    public OpenMPWithMultipleAppdomainsException() { }
	
}
}
