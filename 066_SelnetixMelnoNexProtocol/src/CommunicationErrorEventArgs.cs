/*
 * Carries the native socket's error source and code, cast to int, to the Errored subscribers of
 * DHCommunication.
 */
namespace Selnetix.MelnoNex.Protocol {
	using System;

	public class CommunicationErrorEventArgs : EventArgs {

		public int ErrorSrc {
			get;
			private set;
		}

		public int ErrorCode {
			get;
			private set;
		}

		public CommunicationErrorEventArgs(int errorSrc, int errorCode) {
			ErrorSrc = errorSrc;
			ErrorCode = errorCode;
		}
	}
}
