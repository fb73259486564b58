/*
 * Logging contract with separate methods for messages, warnings, errors and exceptions.
 */
using System;

namespace UnityHTTP
{

	public interface ILogger {

			void Log( string msg );
			void LogWarning( string msg );
			void LogError( string msg );
			void LogException( Exception e );
			
	}
}
