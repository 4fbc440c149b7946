/*
 * Static entry points for sending session requests through the shared core instance and for
 * registering online push listeners. The first Request checks the URI, builds a request carrying
 * its timeout and passes it to the core with the callback. The second overload wraps its caller's
 * callback so the result code, description and response dictionary arrive as one typed result
 * object.
 */
using System.Collections.Generic;

using Valrinor.Internal;

namespace Valrinor.SDK {

	public sealed class NZSession
	{
		public static void Request(string uri, Dictionary<string, object> header, Dictionary<string, object> body, ulong timeOut, System.Action<NZResult, Dictionary<string, object> > callback )
		{
			// Returns before anything is sent whenever AssertCallback returns true; for this check
			// it is given a 4000 result when the URI is null or empty.
			if ( NZCore.instance.AssertCallback ( !string.IsNullOrEmpty(uri), new NZResult( 4000, "request is null"), null, callback ) ) return;

			var request = new NZSessionRequest ( uri, header, body );
			request.timeOut = timeOut;
			NZCore.instance.SendRequest ( request, callback );
		}

		public static void Request(string uri, Dictionary<string, object> header, Dictionary<string, object> body, ulong timeOut, System.Action<NZResult< Dictionary<string, object> >> callback )
		{
			// The wrapper skips the caller's callback when it is null, but the request is still
			// sent.
			Request ( uri, header, body, timeOut, ( result, responseDic ) => {
				var response = new NZResult<Dictionary<string, object>> ();
				response.code = result.code;
				response.description = result.description;
				response.content = responseDic;

				if (callback != null ) callback(response);
			} );
		}

		/*
		 * To register online push listener, you have to call this function
		 */
		public static void RegisterOnlinePushListener( System.Action<string, Dictionary<string, object> > listener )
		{
			NZCore.instance.sessionConnection.AddOnlinePushListener ( listener );
		}
	}

}
