using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace albetec
{
/**
 * This class represents a network interface.
 */
public abstract class albetecNetworkInterfaceInfo : IDisposable {

	/**
	 * Constructor.
	 */
	public albetecNetworkInterfaceInfo() {
	}

	/**
	 * Explicital destructor invocation
	 */
	public void Dispose() {
		// Dispose(true) runs first; if it throws, SuppressFinalize is skipped and the finalizer
		// stays registered.
		Dispose(true);
		// Shut down garbage collector since we have called Dispose() manually
		GC.SuppressFinalize(this);
	}

	/**
	 * Releases the resources held by the instance.
	 */
	protected virtual void Dispose(Boolean disposing) {
	}

	/**
	 * Returns the id of the network interface.
	 * @return id
	 */
	public abstract String getId();

	/**
	 * Returns the name of the network interface.
	 * @return name
	 */
	public abstract String getName();

	/**
	 * Check if network interface is a loopback.
	 * @return true if loppback.
	 */
	[return: MarshalAs(UnmanagedType.U1)]
	public abstract Boolean isLoopback();

	/**
	 * Returns the addresses of the network interface.
	 * @return list with adresses
	 */
	public abstract List<String> getAddresses();

};

} //namespace albetec
