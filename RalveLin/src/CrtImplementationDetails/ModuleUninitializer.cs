using System;
using System.Collections;
using System.Threading;
using System.Runtime.ConstrainedExecution;
using System.Security;
using System.Runtime.CompilerServices;

namespace CrtImplementationDetails
{
	// A class used as a Singleton/Static, this class is instantiated
	// at module constructor time and registers an event to listen to
	// the domain unload events.  When the event is fired, we go
	// through the stack and invoke all the registered events.  For
	// simplicity this is thread safe.
	internal class ModuleUninitializer : Stack
	{
		/// <summary>
		/// Guards the handler stack in both AddHandler and SingletonDomainUnload, so registration
		/// cannot interleave with the unload walk.
		/// </summary>
		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[SecurityCritical]
		static ModuleUninitializer()
		{
			@lock = new object();
			// Built here so the unload and exit hooks are attached once per domain, when the type
			// is first used.
			_ModuleUninitializer = new ModuleUninitializer();
		}

		[SecuritySafeCritical]
		private ModuleUninitializer():base()
		{
			EventHandler eventHandler = new EventHandler(this.SingletonDomainUnload);
			System.AppDomain.CurrentDomain.DomainUnload += eventHandler;
			// The same delegate serves both events, so whichever fires runs every registered
			// handler.
			System.AppDomain.CurrentDomain.ProcessExit += eventHandler;
		}

		[SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool lockTaken = false;

			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				System.Threading.Monitor.Enter(@lock, ref lockTaken);

				// Prepared ahead so the handler can be called within the constrained region at
				// unload.
				RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(@lock);
			}
		}

		[PrePrepareMethod]
		[SecurityCritical]
		private void SingletonDomainUnload(System.Object source, EventArgs arguments)
		{
			bool lockTaken = false;

			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				System.Threading.Monitor.Enter(@lock, ref lockTaken);

				// Stack enumeration runs from the top, so handlers run in reverse order of
				// registration.
				IEnumerator enu = this.GetEnumerator();

				while (enu.MoveNext())
				{
					EventHandler ehandler = (EventHandler)enu.Current;

					// A throwing handler ends the walk and skips the handlers below it, though the
					// lock is still released.
					ehandler(source, arguments);
				}
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(@lock);
			}
		}
	} // ModuleUninitializer
}
