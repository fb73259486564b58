using UnityEngine;

namespace UnityHTTP
{
	// This delegate gets fired after Dirty gets set to true and
	// just before the request hits the network.
	public delegate void ContentsChangedDelegate();
	
	// This is the current state of the request.
	public enum RequestState
	{
		Waiting, // Waiting to start, either not sent or waiting in a queue
		Reading, // Currently waiting for bytes to show up in the buffer
		/// <summary>
		/// Reached on both success and error, so callers must check the result themselves.
		/// </summary>
		Done,    // Finished either with a success or unsuccessful error code
	};
}
