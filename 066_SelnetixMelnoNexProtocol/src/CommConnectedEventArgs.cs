/*
 * Carries the DHCommunication instance built for a newly accepted connection to ClientConnected
 * subscribers.
 */
namespace Selnetix.MelnoNex.Protocol {
	using System;

	public class CommConnectedEventArgs : EventArgs {

		public CommConnectedEventArgs(DHCommunication clientCommunicator) {
			ClientCommunicator = clientCommunicator;
		}

		public DHCommunication ClientCommunicator {
			get;
			private set;
		}
	}
}
