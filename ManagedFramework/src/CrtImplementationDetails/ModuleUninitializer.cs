/*
 * Keeps a single stack of cleanup handlers and runs them all when the current AppDomain unloads or
 * the process exits. Callers add handlers under a shared lock, and the unload callback takes the
 * same lock before it walks the stack. Because a stack enumerates its newest item first, handlers
 * run in reverse order of registration.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Threading;

namespace CrtImplementationDetails
{
	internal class ModuleUninitializer : Stack
	{
	    [SecuritySafeCritical]
	    internal void AddHandler(EventHandler handler)
		{
            // Set by Monitor.Enter, so the finally block only calls Exit when the lock was
            // actually acquired.
            bool isLockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try {
                RuntimeHelpers.PrepareConstrainedRegions();
                Monitor.Enter(@lock, ref isLockTaken);
                // Prepares the delegate for a constrained execution region before it is stored, so
                // it is ready to run during unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally {
                if (isLockTaken) {
                    Monitor.Exit(@lock);
                }
            }
		}

	    [SecuritySafeCritical]
	    private ModuleUninitializer()
		{
			EventHandler unitTest = null;
			unitTest = this.SingletonDomainUnload;
			// The same delegate is attached to both events.
			AppDomain.CurrentDomain.DomainUnload += unitTest;
			AppDomain.CurrentDomain.ProcessExit += unitTest;
		}

	    [PrePrepareMethod, SecurityCritical]
	    private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			lock (@lock)
			{
				// Enumeration starts at the top of the stack, so the most recently added handler
				// runs first.
				foreach (EventHandler eventHandler in (IEnumerable)this)
				{
					eventHandler(source, arguments);
				}
			}
		}

	    [SecurityCritical]
	    static ModuleUninitializer()
		{
			// The lock is created before the instance because AddHandler uses it once the
			// singleton is reachable.
			@lock = new object();
			_ModuleUninitializer = new ModuleUninitializer();
		}

		internal static ModuleUninitializer _ModuleUninitializer;
		private static object @lock;
	}
}
