/*
 * Detects a dead connection and keeps it alive. A one-second timer calls CheckPing, which sends a
 * ping when the ping interval has passed. It raises ConnectionLost when no network event has
 * arrived within the keep-alive timeout plus one ping interval. Start resets both timestamps so
 * the first check counts from that moment.
 */
using System;
using Planet.Model.Network.Protobuf.Event;
using Planet.Model.Options;
using Planet.Service.Network;
using Planet.Tools;
using Timer = System.Timers.Timer;

namespace Planet.Controller.Network
{
	public class PingController : IPingController
	{
		private const int TimerPeriod = 1000;
		private readonly IProcessActionService _processActionService;
		private readonly ISetupProtocolSettings _setupProtocolSettings;
		/// <summary>
		/// System.Timers.Timer raises Elapsed on a thread-pool thread, so the checks run off the
		/// main thread.
		/// </summary>
		private readonly Timer _timer = new Timer {Interval = TimerPeriod};
		private long _lastEventReceivedTime;
		private long _lastPingSendTime;
	    private INetworkService _networkService;

	    public PingController(IProcessActionService processActionService, ISetupProtocolSettings setupProtocolSettings)
		{
			_processActionService = processActionService;
			_setupProtocolSettings = setupProtocolSettings;
			_timer.Elapsed += TimerElapsed;
		}

	    public event Action ConnectionLost;

	    /// <summary>
	    /// Detaches from any previous service before attaching, so events from only one service
	    /// refresh the timestamp.
	    /// </summary>
	    public void InitializeNetworkService(INetworkService networkService)
	    {
            if (_networkService != null)
                _networkService.EventReceived -= OnEventReceived;
	        _networkService = networkService;
            _networkService.EventReceived += OnEventReceived;
	    }

	    public void Start()
		{
			_lastPingSendTime = DateTime.Now.Ticks;
			_lastEventReceivedTime = DateTime.Now.Ticks;
			_timer.Start();
		}

		public void Stop()
		{
			_timer.Stop();
		}

		private void CheckPing()
		{
			// Times are DateTime ticks of 100 ns; the allowance is the timeout plus one ping
			// interval, so a reply to the last ping still has time to arrive.
			if (DateTime.Now.Ticks - _lastEventReceivedTime >
			    (_setupProtocolSettings.KeepAliveTimeoutInTicks + _setupProtocolSettings.PingIntervalInTicks))
			{
				Tools.Logger.LogError(Tools.Logger.LogComponents.Network, "Keep alive timeout!!!");
				Stop();
				OnConnectionLost();
			}
			if (DateTime.Now.Ticks - _lastPingSendTime > _setupProtocolSettings.PingIntervalInTicks)
			{
				Ping();
			}
		}

		private void OnConnectionLost()
		{
			if (ConnectionLost != null)
			{
				ConnectionLost();
			}
		}

		private void OnEventReceived(ProtoEvent protoEvent)
		{
			_lastEventReceivedTime = DateTime.Now.Ticks;
		}

		private void Ping()
		{
            _lastPingSendTime = DateTime.Now.Ticks;
            _processActionService.PingAction();
		}

		private void TimerElapsed(object sender, EventArgs e)
		{
			CheckPing();
		}
	}
}
