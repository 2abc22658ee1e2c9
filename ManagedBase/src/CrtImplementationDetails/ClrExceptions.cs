/*
 * Defines the exception types used when a module fails to load or cannot run. The types are a
 * general wrapper, ModuleLoadException, a handler variant that carries a second "nested"
 * exception, and an exception for OpenMP used with multiple app domains. Each type has a protected
 * (SerializationInfo, StreamingContext) constructor for binary deserialization.
 * ModuleLoadExceptionHandlerException writes its nested exception under the key "NestedException"
 * and reads it back under the same key. It also overrides ToString so that the primary and nested
 * exceptions print in separate delimited sections.
 */
using System;
using ManagedBase.LogManaged;

namespace CrtImplementationDetails
{
    ////////////////////////////////////////////////////////////////////////
    // Class: Exception
    ////////////////////////////////////////////////////////////////////////
    [Serializable]
    class Exception : System.Exception
    {
        /// <summary>
        /// Deserialization constructor: the base class restores the message, the inner exception
        /// and the other standard fields from info.
        /// </summary>
        protected Exception(System.Runtime.Serialization.SerializationInfo info,
                            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public Exception(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

        public Exception(string message)
            : base(message)
        {
        }
    }

    ////////////////////////////////////////////////////////////////////////
    // Class: ModuleLoadException
    ////////////////////////////////////////////////////////////////////////
    [Serializable]
    class ModuleLoadException : System.Exception
    {
        /// <summary>
        /// Fixed message text that ends in a newline. It describes a second exception that was
        /// thrown after the primary load failure.
        /// </summary>
        public const string Nested = "A nested exception occurred after the primary exception that " +
                                     "caused the C++ module to fail to load.\n";

        /// <summary>
        ///Initializes a new instance of the ModuleLoadException class.
        /// </summary>
        protected ModuleLoadException(System.Runtime.Serialization.SerializationInfo info,
                                      System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

		////////////////////////////////////////////////////////////////////////
		// Function: ModuleLoadException
		//
		public ModuleLoadException(string message, System.Exception innerException)
            : base(message, innerException)
        {
        }

		////////////////////////////////////////////////////////////////////////
		// Function: ModuleLoadException
		//
		public ModuleLoadException(string message)
            : base(message)
        {
        }
    }

    ////////////////////////////////////////////////////////////////////////
    // Class: ModuleLoadExceptionHandlerException
    ////////////////////////////////////////////////////////////////////////
    [Serializable]
    class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// The placeholders are {0} the runtime type, {1} the message, {2} the inner (primary)
        /// exception text and {3} the nested exception text. The leading "\n" starts the report on
        /// its own line.
        /// </summary>
        private const string formatString =
            "\n{0}: {1}\n" +
            "--- Start of primary exception ---\n" +
            "{2}\n" +
            "--- End of primary exception ---\n\n" +
            "--- Start of nested exception ---\n" +
            "{3}\n" +
            "--- End of nested exception ---\n";

        /// <summary>
        /// Backing field for NestedException. It can be null, and ToString then prints an empty
        /// nested section.
        /// </summary>
        private System.Exception m_nestedException;

		////////////////////////////////////////////////////////////////////////
		// Function: ModuleLoadExceptionHandlerException
		//
        protected ModuleLoadExceptionHandlerException(System.Runtime.Serialization.SerializationInfo info,
                                                      System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            // The key and the declared type must match the AddValue call in GetObjectData. If they
            // differ, GetValue throws during deserialization.
            NestedException = (System.Exception)info.GetValue("NestedException", typeof(System.Exception));
        }

		////////////////////////////////////////////////////////////////////////
		// Function: ModuleLoadExceptionHandlerException
		//
		public ModuleLoadExceptionHandlerException(string message, System.Exception innerException, System.Exception nestedException)
            : base(message, innerException)
        {
            // nestedException is stored as given, null included. The inner exception is still the
            // primary one held by the base class.
            NestedException = nestedException;
        }

		////////////////////////////////////////////////////////////////////////
		// Property: NestedException
		//
		// The nested exception.
		//
		public System.Exception NestedException
		{
			////////////////////////////////////////////////////////////////////////
			// Getter: NestedException
			//
			// Returns the nested exception.
			//
			get { return m_nestedException; }
			////////////////////////////////////////////////////////////////////////
			// Setter: NestedException
			//
			// Sets the nested exception.
			//
			set { m_nestedException = value; }
		}

		////////////////////////////////////////////////////////////////////////
		// Function: ToString
		//
		// Converts the exception information into a string format.
		//
		// Returns:
		//	string - the string.
		//
        public override string ToString()
        {
            // A missing inner exception prints as an empty section rather than throwing.
            string innerExceptionText = InnerException != null ? InnerException.ToString() : string.Empty;
            string nestedExceptionText = NestedException != null ? NestedException.ToString() : string.Empty;
            // Example: type X, message "m", no inner exception and nested text "N" give "\nX:
            // m\n--- Start of primary exception ---\n\n--- End of primary exception ---\n\n---
            // Start of nested exception ---\nN\n--- End of nested exception ---\n".
            string s = string.Format(formatString, GetType(), Message ?? string.Empty, innerExceptionText, nestedExceptionText);
            return s;
        }

		////////////////////////////////////////////////////////////////////////
		// Function: GetObjectData
		//
        [System.Security.SecurityCritical]
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
                                           System.Runtime.Serialization.StreamingContext context)
        {
            // The base call runs first so that the standard exception fields are written alongside
            // the extra entry.
            base.GetObjectData(info, context);
            // The declared type System.Exception matches the typeof used when the deserialization
            // constructor reads the entry back.
            info.AddValue("NestedException", NestedException, typeof(System.Exception));
        }
    }

    ////////////////////////////////////////////////////////////////////////////////////////
    // Class: OpenMPWithMultipleAppdomainsException
    ////////////////////////////////////////////////////////////////////////////////////////
    [Serializable]
    class OpenMPWithMultipleAppdomainsException : System.Exception
    {
		////////////////////////////////////////////////////////////////////////
		// Function: OpenMPWithMultipleAppdomainsException
		//
        protected OpenMPWithMultipleAppdomainsException(System.Runtime.Serialization.SerializationInfo info,
                                                        System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

		////////////////////////////////////////////////////////////////////////
		// Function: OpenMPWithMultipleAppdomainsException
		//
        public OpenMPWithMultipleAppdomainsException() : base()
        {
        }
    }

}
