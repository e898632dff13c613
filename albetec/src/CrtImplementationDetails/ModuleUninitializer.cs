/*
 * Runs a shared list of event handlers when the current AppDomain unloads or the process exits.
 * The static constructor creates the single instance, and its private constructor subscribes
 * SingletonDomainUnload to both events. AddHandler pushes handlers under a static lock, and the
 * unload callback walks the stack under the same lock. Because a stack enumerates the most
 * recently pushed entry first, handlers run in reverse order of registration.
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
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // Monitor.Enter sets lockTaken only once the lock is held, so the finally releases
                // it only in that case, even if Enter itself is interrupted.
                Monitor.Enter(@lock, ref lockTaken);
                // The handler is prepared before it is stored, so it can run inside the
                // constrained region used at unload.
                RuntimeHelpers.PrepareDelegate(handler);
                Push(handler);
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
        [SecurityCritical]
        static ModuleUninitializer()
        {
            _ModuleUninitializer = new ModuleUninitializer();
        }
        // Fields
        private static object @lock = new object();
        internal static ModuleUninitializer _ModuleUninitializer;

        // Methods
        [SecuritySafeCritical]
        private ModuleUninitializer()
        {
            EventHandler handler = new EventHandler(SingletonDomainUnload);
            AppDomain.CurrentDomain.DomainUnload += handler;
            AppDomain.CurrentDomain.ProcessExit += handler;
        }

        [SecurityCritical, PrePrepareMethod]
        private void SingletonDomainUnload(object source, EventArgs arguments)
        {
            bool lockTaken = false;
            RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                // Handlers are enumerated under the same lock as AddHandler, so a push cannot
                // change the stack during enumeration.
                Monitor.Enter(@lock, ref lockTaken);
                foreach (EventHandler handler2 in (IEnumerable)this)
                {
                    handler2(source, arguments);
                }
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(@lock);
                }
            }
        }
    }
}
