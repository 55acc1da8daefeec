/*
 * Reports the port BeginListen used and whether Listen succeeded on it, to ListenOnPortCompleted
 * subscribers.
 */
namespace Selnetix.MelnoNex.Protocol {
	using System;

	public class ListenOnPortEventArgs : EventArgs {
		public ListenOnPortEventArgs(int port, bool isSucceed) {
			Port = port;
			IsSucceed = isSucceed;
		}

		public int Port {
			get;
			private set;
		}

		public bool IsSucceed {
			get;
			private set;
		}
	}
}
