/*
 * Keeps one process-wide stack of EventHandler delegates and runs them when the current app domain
 * unloads or the process exits. The static constructor creates a shared lock object and the single
 * instance. The private constructor of that instance subscribes SingletonDomainUnload to both the
 * DomainUnload and ProcessExit events. AddHandler pushes under the lock, and the unload callback
 * enumerates under the same lock. Because a Stack enumerates from the top, handlers run in reverse
 * order of registration.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
    ////////////////////////////////////////////////////////////////////////////////////////
    // Class: ModuleUninitializer
    ////////////////////////////////////////////////////////////////////////////////////////
    internal class ModuleUninitializer : System.Collections.Stack
    {
        /// <summary>
        /// Guards every push and every enumeration of the shared stack.
        /// </summary>
        private static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;

        /// <summary>
        /// The lock is assigned before the instance is built, so it exists before any AddHandler
        /// call can reach it.
        /// </summary>
        [SecurityCritical]
        static ModuleUninitializer()
        {
            @lock = new Object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

		////////////////////////////////////////////////////////////////////////
		// Function: AddHandler
		//
		// Parameters:
		//   handler - The event handler (delegate) to add.
		//
        [SecuritySafeCritical]
        internal void AddHandler(EventHandler handler)
        {
            // Monitor.Enter sets taken only once the lock is acquired. The finally block therefore
            // calls Exit only when this thread actually holds the lock.
            bool taken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref taken);
                // Prepares the delegate's target ahead of time so it can run inside the
                // constrained unload path.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (taken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }

        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = null;
            // A single delegate is subscribed to both events, so the stack runs once for each of
            // these events that is raised.
            handler = SingletonDomainUnload;

            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

		////////////////////////////////////////////////////////////////////////
		// Function: SingletonDomainUnload
		//
		// Parameters:
		//   source - The source of the event.
		//   arguments - A System.EventArgs that contains the event data.
		//
        [SecurityCritical]
        [PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool taken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref taken);
                System.Collections.IEnumerator points = this.GetEnumerator();
                try
                {
                    // Example: if A is pushed and then B, B runs before A. An exception from a
                    // handler leaves the loop and skips the remaining handlers, but the finally
                    // blocks still dispose the enumerator and release the lock.
                    while (points.MoveNext())
                    {
                        EventHandler handler = (EventHandler)points.Current;
                        handler(source, arguments);
                    }
                }
                finally
                {
                    // The non-generic enumerator is disposed only if it happens to implement
                    // IDisposable.
                    System.IDisposable disposableInstance = points as System.IDisposable;
                    if (disposableInstance != null)
                    {
                        disposableInstance.Dispose();
                    }
                }
            }
            finally
            {
                if (taken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }

}
