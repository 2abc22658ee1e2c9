/*
 * Defines the exceptions used when this C++ module fails to load, plus a single process-wide stack
 * of handlers that run when the module is torn down. ModuleLoadExceptionHandlerException carries
 * two failures: the primary one in InnerException and a second, nested one. It keeps the nested
 * one through serialization and prints both between start and end markers. ModuleUninitializer's
 * static constructor creates the one instance, whose constructor subscribes a single method to
 * both DomainUnload and ProcessExit. AddHandler and that method share one lock. Because the class
 * derives from Stack, the handlers are invoked newest first, in reverse order of registration.
 */
using System;
using System.Security;
using System.Security.Permissions;
using System.Collections;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Remoting;
using System.Runtime.Versioning;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
    [System.Serializable()]
    internal class Exception : System.Exception
    {
        /// <summary>
        /// Serialization constructor; the base class restores the message and the inner exception.
        /// </summary>
        protected Exception(SerializationInfo info, StreamingContext context) : base(info,context) { }
        public Exception(string message, System.Exception innerException) : base(message,innerException) { }
        public Exception(string message) : base(message) { }
    }

    [System.Serializable()]
    internal class ModuleLoadException :
        System.Exception
    {
        public const string Nested = "A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";

        protected ModuleLoadException(SerializationInfo info, StreamingContext context) :
            base(info,context) { }
        public ModuleLoadException(string message, System.Exception innerException) :
            base(message,innerException) { }
        public ModuleLoadException(string message) :
            base(message) { }
    }

    [System.Serializable()]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        /// <summary>
        /// Placeholders: {0} the runtime type, {1} the message, {2} the primary (inner) exception
        /// text, {3} the nested exception text.
        /// </summary>
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private System.Exception _nestedException;

        protected
        ModuleLoadExceptionHandlerException(
            SerializationInfo   info,
            StreamingContext    context
        ) :
        base(info,context)
        {
            // Reads the entry that GetObjectData writes, so both must use the same
            // "NestedException" key.
            NestedException = (System.Exception)info.GetValue("NestedException",typeof(System.Exception));
        }

        public
        ModuleLoadExceptionHandlerException(
            string          message,
            System.Exception   innerException,
            System.Exception       nestedException
        )
        :
        base(message,innerException)
        {
            NestedException = nestedException;
        }

        public
        System.Exception
        NestedException
        {
            get { return _nestedException; }
            set { _nestedException = value; }
        }

        public
        override
        string
        ToString()
        {
            // Null exceptions become empty strings, so string.Format always gets four non-null
            // arguments.
            string primaryException = null;
            string nestedException = null;
            { primaryException = (InnerException == null ? string.Empty : InnerException.ToString()); }

            { nestedException = (NestedException == null ? string.Empty : NestedException.ToString()); }

            string result = string.Format(
                formatString,
                GetType(),
                (Message == null ? string.Empty : Message),
                (primaryException == null ? string.Empty : primaryException),
                (nestedException == null ? string.Empty : nestedException)
            );

            return result;
        }

        [SecurityCritical]
        public
        override
        void
        GetObjectData(
            SerializationInfo   info,
            StreamingContext    context
        )
        {
            base.GetObjectData(info,context);
            // Stored with declared type System.Exception, which matches the type the deserializing
            // constructor asks for and casts to.
            info.AddValue("NestedException",NestedException,typeof(System.Exception));
        }

    }

    internal class ModuleUninitializer : Stack
    {
        /// <summary>
        /// Static, so AddHandler and the unload callback lock the same object.
        /// </summary>
        static object @lock = new object();

        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter with a ref flag sets the flag only once the lock is held, so finally
            // releases the lock only if it was acquired.
            bool __lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref __lockTaken);
                // Prepares the delegate's target ahead of time, so invoking it later during unload
                // needs no further preparation.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            } finally { if (__lockTaken) Monitor.Exit(@lock); }
        }

        internal static ModuleUninitializer _ModuleUninitializer;

        [System.Security.SecurityCritical]
        static ModuleUninitializer()
        {
            // The only instance; the constructor is private, so handlers always land on this one
            // stack.
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [SecuritySafeCritical]
        private
        ModuleUninitializer()
        {
            // One delegate serves both events, and each event raised runs every stored handler.
            EventHandler handler = null;
            handler = SingletonDomainUnload;
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical]
        [PrePrepareMethod]
        private
        void
        SingletonDomainUnload(
            object  source,
            EventArgs   arguments
        )
        {
            bool __lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref __lockTaken);
                // Stack enumeration starts at the top, so the last handler added runs first.
                foreach (EventHandler handler in this) {
                    handler(source,arguments);
                }
            } finally { if (__lockTaken) Monitor.Exit(@lock); }
        }
    }

    [System.Serializable()]
    internal class OpenMPWithMultipleAppdomainsException : System.Exception
    {
        protected OpenMPWithMultipleAppdomainsException(SerializationInfo info, StreamingContext context) : base(info,context) { }
        public OpenMPWithMultipleAppdomainsException() { }
    }
}
