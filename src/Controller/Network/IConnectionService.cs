/*
 * Connection lifecycle contract with several ways to stop (Disconnect, GracefulDisconnect, Stop,
 * ForceDisconnect), status flags, and events for success, loss, errors, reconnecting, quitting,
 * required updates and each ProtoAction sent.
 */
using System;
using Planet.Enums;
namespace Planet.Controller.Network {
	public interface IConnectionService {
		event Action<bool> ConnectingInterrupted;
		event Action ConnectionLost;
		event Action ConnectionSuccessful;
		event Action NetworkErrorHappened;
		event Action PerformQuit;
		event Action Reconnecting;
		event Action<ClientUpdateUrgency, string> UpdateNeeded;
		event Action<ProtoAction> ActionSent;

		bool ConnectionStarted { get; }
		bool GameWithFocus { get; set; }
		bool IsConnected { get; }

		void Connect();
		void Disconnect();
		void GracefulDisconnect();
		void Stop();
		void ProcessSpinnerInterrupt(bool process);
		void ForceDisconnect();
	}
}
