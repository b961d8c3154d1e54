/*
 * Manages the client's single server connection: it picks a transport, connects through a new
 * network service from the factory, runs the setup-protocol handshake, and on loss or error
 * retries up to six times before showing a lost-connection dialog. Work is split between
 * main-thread tasks and worker tasks on the thread controller, so the connecting and disconnecting
 * flags are checked again inside each queued step. A successful connect swaps the connect-phase
 * handlers for session handlers and hands the service to the action and ping services; the
 * handshake result then arrives from the event service. Ping loss, transport loss, connect errors
 * and spinner interruptions all lead into ProcessConnectionLost or PerformReconnect.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Planet.Controller.Shared.Spinner;
using Planet.Enums;
using Planet.Enums.View;
using Planet.Model.Network.Protobuf.Event;
using Planet.Service.ModalWindowsService;
using Planet.Service.Network;
using Planet.Tools;
using UnityEngine;

namespace Planet.Controller.Network
{
    public class ConnectionService : IConnectionService
    {
        /// <summary>
        /// Delay in milliseconds before each retry after the first in a reconnect cycle; the timer
        /// below uses it.
        /// </summary>
        private const int ReconnectInterval = 1500;
        /// <summary>
        /// Ordered transports, Udt first, each flagged true while it is still worth trying.
        /// GetConnectionMethod takes the first true entry, Connect clears it, and the first
        /// received event sets it back, so a transport that works stays preferred and a failing one
        /// gives way to the next.
        /// </summary>
        private readonly UnityEngine.IndexedDictionary<ConnectionType, bool> _connectionMethodsList = new UnityEngine.IndexedDictionary<ConnectionType, bool>
            {
                {ConnectionType.Udt, true},
                {ConnectionType.Tcp, true}
            };

        private readonly Controller.Shared.Spinner.ISpinnerController _spinnerController;
        private readonly INetworkServiceFactory _networkServiceFactory;
        private readonly Model.Options.IOptions _options;
        private readonly IPingController _pingController;
        private readonly IProcessActionService _processActionService;
        private readonly Model.Options.ISetupProtocolSettings _setupProtocolSettings;
        private readonly IThreadController _threadController;
        private readonly IWindowsService _windowsService;
        /// <summary>
        /// AutoReset is false, so each Start gives one delayed Connect; ProcessConnectionLost
        /// starts it and a spinner interruption stops it.
        /// </summary>
        private readonly System.Timers.Timer _connectLaterTimer = new System.Timers.Timer { AutoReset = false, Interval = ReconnectInterval };
        private ConnectionType _currentConnectionType;
        private bool _isConnecting;
        private bool _isDisconnecting;
        private bool _isInterrupted;
        /// <summary>
        /// DateTime ticks of the last human action or Stop call; IsClientIdle measures from here.
        /// </summary>
        private long _lastHumanActionAt;
        private INetworkService _networkService;
        /// <summary>
        /// Set when a retry cycle ends with the dialog, so the next loss raises Reconnecting even
        /// though no session is live.
        /// </summary>
        private bool _reconnectionCycleFinished;
        /// <summary>
        /// Attempts made in the current cycle; CanReconnect allows them while it is below six, and
        /// a finished handshake or PerformReconnect resets it.
        /// </summary>
        private int _reconnectsCount;
        /// <summary>
        /// Remembers that an attempt failed with DllNotFoundException, so it can be reported once a
        /// later connection succeeds.
        /// </summary>
        private bool _dllNotFound;

        public ConnectionService(
            INetworkServiceFactory networkServiceFactory,
            Model.Options.ISetupProtocolSettings setupProtocolSettings,
            IProcessActionService processActionService,
            IProcessEventService processEventService,
            IPingController pingController,
            IThreadController threadController,
            Model.Options.IOptions options,
            ISpinnerController spinnerController,
            IWindowsService windowsService)
        {
            _networkServiceFactory = networkServiceFactory;
            _setupProtocolSettings = setupProtocolSettings;
            _options = options;
            _spinnerController = spinnerController;
            _windowsService = windowsService;
            _processActionService = processActionService;
            _pingController = pingController;
            _threadController = threadController;

            processEventService.SetupProtocolFailed += ProcessEventServiceOnSetupProtocolFailed;
            processEventService.SetupProtocolSucceeded += ProcessEventServiceOnSetupProtocolSucceeded;

            // Ping-detected loss goes to the same handler as a transport loss, so both start the
            // same reconnect logic.
            _pingController.ConnectionLost += NetworkServiceOnConnectionLost;

            _spinnerController.Interrupted += SpinnerControllerOnInterrupted;

            // Timer callbacks run on a pool thread; Connect copes with that because it only queues
            // its work through the thread controller.
            _connectLaterTimer.Elapsed += (sender, args) => Connect();

            // Starts true so CanReconnect does not block a reconnect cycle before any focus change
            // is reported.
            GameWithFocus = true;
        }

        public event Action ConnectionLost;
        public event Action ConnectionSuccessful;
        public event Action NetworkErrorHappened;
        public event Action Reconnecting;
        public event Action<bool> ConnectingInterrupted;
        public event Action<ProtoAction> ActionSent;
        public event Action PerformQuit;
        public event Action<ClientUpdateUrgency, string> UpdateNeeded;

        private bool CanReconnect
        {
            get
            {
                // Example: after a loss with focus and recent input, counts 0 to 5 let a retry
                // through, and the sixth failed attempt makes the count 6 and ends the cycle;
                // being idle, interrupted or unfocused ends it at once.
                return (_reconnectsCount < 6) && !IsClientIdle && !_isInterrupted && GameWithFocus;
            }
        }

        /// <summary>
        /// Ticks are 100 ns, so a limit of 600,000,000 means one minute without human actions or
        /// Stop calls counts as idle.
        /// </summary>
        private bool IsClientIdle
        {
            // A MaxIdleTimeInTicks of zero turns the idle check off.
            get { return ((DateTime.Now.Ticks - _lastHumanActionAt) >= _setupProtocolSettings.MaxIdleTimeInTicks) && (_setupProtocolSettings.MaxIdleTimeInTicks != 0); }
        }

        #region IConnectionService Members

        public bool GameWithFocus { get; set; }

        public bool IsConnected
        {
            // False until a connection succeeds, since _networkService is only assigned in the
            // success handler.
            get { return _networkService != null && _networkService.IsConnected; }
        }

        public bool ConnectionStarted { get; private set; }

        /// <summary>
        /// Returns at once when already connecting or connected. The check is repeated on the main
        /// thread and again in the worker task, since several calls can be queued before any of
        /// them sets _isConnecting; only the worker task sets it and picks the transport.
        /// </summary>
        public void Connect()
        {
            if (_isConnecting || IsConnected)
            {
                return;
            }

            _threadController.AddTaskToMainThread(() =>
                {
                    if (_isConnecting || IsConnected)
                    {
                        return;
                    }

                    _threadController.AddTask(() =>
                        {
                            if (_isConnecting || IsConnected)
                            {
                                return;
                            }

                            _isConnecting = true;
                            _currentConnectionType = GetConnectionMethod();
                            // Marks the chosen transport as tried, so if this attempt fails the
                            // next Connect picks the following one.
                            _connectionMethodsList[_currentConnectionType] = false;
                            Connect(_currentConnectionType);
                        }, Planet.Enums.Thread.Priority.Normal, Planet.Enums.Thread.TaskType.Connection, false);
                }, false, Planet.Enums.Thread.TaskType.Connection);
        }

        /// <summary>
        /// Ignored while connecting, so an attempt in progress is not torn down here; the real work
        /// runs on the main thread through ForceDisconnect.
        /// </summary>
        public void Disconnect()
        {
            if (!IsConnected || _isConnecting)
            {
                return;
            }

            _threadController.AddTaskToMainThread(ForceDisconnect, false, Planet.Enums.Thread.TaskType.Connection);
        }

        /// <summary>
        /// Stops pings first so their timeout does not report a loss for an intended disconnect;
        /// the network service's Disconnect runs in a worker task, and _isDisconnecting stays true
        /// until it returns.
        /// </summary>
        public void ForceDisconnect()
        {
            if (!IsConnected || _isConnecting)
            {
                return;
            }

            _isDisconnecting = true;
            _pingController.Stop();
            _threadController.AddTask(() =>
                {
                    if (_networkService != null)
                    {
                        _networkService.Disconnect();
                    }

                    _isDisconnecting = false;
                }, Planet.Enums.Thread.Priority.Normal, Planet.Enums.Thread.TaskType.Connection, false);
        }

        /// <summary>
        /// Lets queued actions go out before closing: the network service raises SendingFinished
        /// once its writer is idle or a few seconds have passed, and
        /// NetworkServiceOnSendingFinished then calls Disconnect because _isDisconnecting is set.
        /// </summary>
        public void GracefulDisconnect()
        {
            if (!IsConnected || _isDisconnecting)
            {
                return;
            }

            _threadController.AddTaskToMainThread(() =>
                {
                    if (!IsConnected || _isDisconnecting)
                    {
                        return;
                    }

                    _pingController.Stop();
                    _isDisconnecting = true;
                    _networkService.FinishSending();
                }, false, Planet.Enums.Thread.TaskType.Connection);
        }

        public void Stop()
        {
            // Resets the idle clock, so IsClientIdle does not block the retries that follow.
            _lastHumanActionAt = DateTime.Now.Ticks;

            if (_networkService == null)
            {
                return;
            }

            // Only session handlers are removed; the connect-phase ConnectionSuccessful and
            // ConnectionError handlers are detached by those handlers themselves.
            _networkService.ConnectionLost -= NetworkServiceOnConnectionLost;
            _networkService.EventReceived -= NetworkServiceOnEventReceived;
            _networkService.SendingFinished -= NetworkServiceOnSendingFinished;
            _networkService.ActionSent -= NetworkServiceOnActionSent;
        }

        /// <summary>
        /// Removing before adding keeps at most one subscription, whatever the current state.
        /// </summary>
        public void ProcessSpinnerInterrupt(bool process)
        {
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            if (process)
            {
                _spinnerController.Interrupted += SpinnerControllerOnInterrupted;
            }
        }

        #endregion

        /// <summary>
        /// Unsubscribes itself first so a repeated interruption cannot re-enter while this one
        /// runs.
        /// </summary>
        private void SpinnerControllerOnInterrupted(WaitingType waitingType)
        {
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            _spinnerController.Show(WaitingType.Connecting, 3);

            _connectLaterTimer.Stop();
            // Setting _isInterrupted makes CanReconnect false, so the loss logic triggered by
            // Disconnect starts no retries of its own; PerformReconnect clears it again.
            _isInterrupted = true;
            Disconnect();

            // Only teleporting and respawning waits reconnect by themselves; any other wait asks
            // the user through the dialog.
            var shouldReconnect = (waitingType == WaitingType.Teleporting) || (waitingType == WaitingType.Respawning);
            OnConnectingInterrupted(shouldReconnect);

            if (shouldReconnect)
            {
                PerformReconnect();
            }
            else
            {
                ShowConnectionLostDialog();
            }
        }

        /// <summary>
        /// Positive reconnects, Negative asks listeners to quit, Neutral leaves the connection down
        /// with nothing further done; any other value throws.
        /// </summary>
        private void LostConnectionDialogOnClosed(WindowButtonType buttonType)
        {
            switch (buttonType)
            {
                case WindowButtonType.Positive:
                    PerformReconnect();
                    break;
                case WindowButtonType.Negative:
                    if (PerformQuit != null)
                    {
                        PerformQuit();
                    }
                    break;
                case WindowButtonType.Neutral:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("buttonType");
            }
        }

        private void NetworkServiceOnActionSent(ProtoAction protoAction)
        {
            // Only human actions reset the idle clock, so actions sent automatically do not keep
            // an idle client from counting as idle.
            if (protoAction.IsHumanAction)
            {
                _lastHumanActionAt = DateTime.Now.Ticks;
            }

            if (ActionSent != null)
            {
                ActionSent(protoAction);
            }
        }

        /// <summary>
        /// The failing service may differ from _networkService, which still holds the last
        /// successful one, so both are detached here. Closing the socket can throw, which is only
        /// logged, and the finally block makes the loss logic run through OnConnectionError in
        /// every case.
        /// </summary>
        private void NetworkServiceOnConnectionError(INetworkService networkService)
        {
            if (_networkService != null)
            {
                _networkService.SendingFinished -= NetworkServiceOnSendingFinished;
            }

            _isConnecting = false;
            Stop();
            networkService.ConnectionSuccessful -= NetworkServiceOnConnectionSuccessful;
            networkService.ConnectionError -= NetworkServiceOnConnectionError;

            try
            {
                networkService.CloseSocket();
            }
            catch (Exception exception)
            {
                Logger.LogException(Logger.LogComponents.Network, exception);
            }
            finally
            {
                OnConnectionError();
            }
        }

        private void NetworkServiceOnConnectionLost()
        {
            ProcessConnectionLost();
        }

        private void NetworkServiceOnConnectionSuccessful(INetworkService networkService)
        {
            // Clears _isInterrupted so later losses may reconnect again.
            _isInterrupted = false;
            _isConnecting = false;
            ConnectionStarted = false;

            Logger.Log(Logger.LogComponents.Network, string.Format("Connection successful to {0} using {1}", _options.AkkaServerAddress, networkService));
            Logger.LogToReport(Logger.LogComponents.Network, string.Format("Connection successful to {0} using {1}", _options.AkkaServerAddress, networkService));
            // Adopts the new service, then swaps its connect-phase handlers for session handlers
            // so a later failure goes through the loss path instead of
            // NetworkServiceOnConnectionError.
            _networkService = networkService;
            networkService.ConnectionSuccessful -= NetworkServiceOnConnectionSuccessful;
            networkService.ConnectionError -= NetworkServiceOnConnectionError;
            networkService.ActionSent += NetworkServiceOnActionSent;
            networkService.SendingFinished += NetworkServiceOnSendingFinished;
            networkService.ConnectionLost += NetworkServiceOnConnectionLost;
            networkService.EventReceived += NetworkServiceOnEventReceived;

            _processActionService.InitializeNetworkService(_networkService);
            _pingController.InitializeNetworkService(_networkService);

            // Starts the setup-protocol handshake; its result comes back through the event
            // service's SetupProtocolSucceeded or SetupProtocolFailed.
            _processActionService.SetupProtocolAction(17);

            // A missing-library failure seen on an earlier attempt is reported once, now that some
            // transport has worked, and the flag is cleared.
            if (_dllNotFound)
            {
                Flurry.LogEvent("UDT_DllNotFoundException");
                _dllNotFound = false;
            }
        }

        private void NetworkServiceOnEventReceived(ProtoEvent protoEvent)
        {
            // Only the first event matters: it proves the transport works, so its entry is enabled
            // again and the handler detaches itself.
            _networkService.EventReceived -= NetworkServiceOnEventReceived;
            _connectionMethodsList[_currentConnectionType] = true;
        }

        private void NetworkServiceOnSendingFinished()
        {
            // The event comes from a timer thread, so it is moved to the main thread, and it acts
            // only if a graceful disconnect is still pending.
            _threadController.AddTaskToMainThread(() =>
                {
                    if (_isDisconnecting)
                    {
                        Disconnect();
                    }
                }, false, Planet.Enums.Thread.TaskType.Default);
        }

        private void ProcessEventServiceOnSetupProtocolFailed(protocol.ActionError actionError, string marketUrl)
        {
            switch (actionError)
            {
                case protocol.ActionError.CriticalUpdateAvailable:
                    // Drops every subscriber of these two events before asking for the update, so
                    // later network trouble reaches none of them.
                    ConnectionLost = null;
                    NetworkErrorHappened = null;
                    OnUpdateNeeded(ClientUpdateUrgency.CriticalUpdateAvailable, marketUrl);
                    break;

                default:
                    // Any other error is handled like a lost connection, then logged and sent as a
                    // problem report.
                    ProcessConnectionLost();
                    Logger.LogError(Logger.LogComponents.Network, "ActionError: " + actionError);
                    global::Tools.ProblemReportSender.SendReportAProblem(String.Format("SetupProtocolFailed: {0}", actionError));
                    break;
            }
        }

        private void ProcessEventServiceOnSetupProtocolSucceeded(protocol.pProtocolSettings protocolSettings)
        {
            // Records which transport completed the handshake, using the service's string form.
            Flurry.LogEventWithParameters("connection", new Dictionary<string, string> {{"type", _networkService.ToString()}});

            // Stores the server settings in the object that IsClientIdle reads its idle limit
            // from, then starts pinging.
            _setupProtocolSettings.Init(protocolSettings);
            _pingController.Start();

            // When an update is offered, UpdateNeeded is raised in place of ConnectionSuccessful.
            if (protocolSettings.is_update_needed)
            {
                OnUpdateNeeded(ClientUpdateUrgency.UpdateAvailable, protocolSettings.market_url);
            }
            else if (ConnectionSuccessful != null)
            {
                ConnectionSuccessful();
            }

            // A finished handshake ends the retry cycle, so the next loss starts counting from
            // zero.
            _reconnectsCount = 0;
        }

        private void Connect(ConnectionType connectionMethod)
        {
            // Each attempt gets a new service from the factory, and the handlers are attached
            // before Connect so a result raised during the call is not missed.
            var networkService = _networkServiceFactory.CreateNetworkService(connectionMethod);
            networkService.ConnectionSuccessful += NetworkServiceOnConnectionSuccessful;
            networkService.ConnectionError += NetworkServiceOnConnectionError;
            try
            {
                networkService.Connect(_options.AkkaServerAddress);
            }
            catch (Exception e)
            {
                Logger.LogError(string.Format("Connection over {0} exception: {1}", networkService, e));

                // The whole exception text is searched, so a DllNotFoundException wrapped inside
                // another exception is found too.
                if (e.ToString().Contains("DllNotFoundException"))
                {
                    _dllNotFound = true;
                }

                // A synchronous throw goes through the same error handler as an asynchronous
                // failure, which also detaches the handlers just added.
                ConnectionStarted = false;
                NetworkServiceOnConnectionError(networkService);
            }
        }

        /// <summary>
        /// Example: with Udt false and Tcp true the first loop returns Tcp. With both false, every
        /// entry is reset to true and Udt, the first key, is returned, so the rotation starts over.
        /// </summary>
        private ConnectionType GetConnectionMethod()
        {
            for (var i = 0; i < _connectionMethodsList.Count; i++)
            {
                if (_connectionMethodsList.Values[i])
                {
                    return _connectionMethodsList.Keys[i];
                }
            }

            for (var i = 0; i < _connectionMethodsList.Count; i++)
            {
                _connectionMethodsList.Values[i] = true;
            }

            return _connectionMethodsList.Keys[0];
        }

        private void PerformReconnect()
        {
            // Resets the count and the interrupted flag so CanReconnect lets the new cycle
            // through, then disconnects any old session and starts a connect.
            _processActionService.SetGameState(GameState.Init);

            _reconnectsCount = 0;
            _isInterrupted = false;
            _spinnerController.Show(WaitingType.Connecting, 3);
            Disconnect();
            Connect();

            // Keeps the screen awake while reconnecting; ShowConnectionLostDialog restores the
            // system setting.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            // Re-arms the spinner interruption handler, removing first so it is never subscribed
            // twice.
            _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
            _spinnerController.Interrupted += SpinnerControllerOnInterrupted;
        }

        /// <summary>
        /// Game state and events change on the main thread, while the decision to retry runs in a
        /// worker task.
        /// </summary>
        private void ProcessConnectionLost()
        {
            _threadController.AddTaskToMainThread(() =>
                {
                    _processActionService.SetGameState(GameState.Init);

                    // Reconnecting is raised when a live session is lost, or when a previous cycle
                    // already ended with the dialog.
                    if (IsConnected || _reconnectionCycleFinished)
                    {
                        OnReconnecting();
                    }

                    if (IsConnected)
                    {
                        OnNetworkErrorHappened();
                        Disconnect();
                    }

                    _threadController.AddTask(() =>
                        {
                            // Decides the retry: the count runs 1 to 6 per cycle, the first
                            // attempt connects at once and later ones wait 1500 ms on the timer. A
                            // failed attempt comes back here through OnConnectionError. Example:
                            // six failures raise the count to 6, CanReconnect turns false, and the
                            // else branch resets the count and shows the dialog.
                            if (CanReconnect)
                            {
                                if (!_isConnecting && !IsConnected)
                                {
                                    _reconnectionCycleFinished = false;
                                    _reconnectsCount++;

                                    if (!ConnectionStarted)
                                    {
                                        if (_reconnectsCount == 1)
                                        {
                                            Connect();
                                        }
                                        else
                                        {
                                            _connectLaterTimer.Start();
                                        }
                                    }
                                }
                            }
                            else if (!IsConnected)
                            {
                                _reconnectionCycleFinished = true;
                                _reconnectsCount = 0;
                                ShowConnectionLostDialog();
                            }
                        }, Planet.Enums.Thread.Priority.Normal, Planet.Enums.Thread.TaskType.Connection, false);

                    // Clears the started flag so the next retry decision may connect.
                    ConnectionStarted = false;

                    if (_networkService == null)
                    {
                        return;
                    }

                    // Detaches every handler from the lost service, so late events from it cannot
                    // start another round of this logic.
                    _networkService.ConnectionLost -= NetworkServiceOnConnectionLost;
                    _networkService.EventReceived -= NetworkServiceOnEventReceived;
                    _networkService.SendingFinished -= NetworkServiceOnSendingFinished;
                    _networkService.ActionSent -= NetworkServiceOnActionSent;
                    _networkService.ConnectionSuccessful -= NetworkServiceOnConnectionSuccessful;
                    _networkService.ConnectionError -= NetworkServiceOnConnectionError;

                    _spinnerController.Interrupted -= SpinnerControllerOnInterrupted;
                    _spinnerController.Interrupted += SpinnerControllerOnInterrupted;
                }, true, Planet.Enums.Thread.TaskType.Connection);
        }

        private void ShowConnectionLostDialog()
        {
            _threadController.AddTaskToMainThread(() =>
                {
                    // Closes the spinner before showing the dialog, and lets the screen sleep
                    // again while waiting for the user.
                    _spinnerController.Close();

                    _windowsService.DialogWindowController.ShowLostConnectionDialog();
                    // Closed is one-shot, so each showing of the dialog subscribes again.
                    _windowsService.DialogWindowController.Closed += LostConnectionDialogOnClosed;
                    Screen.sleepTimeout = SleepTimeout.SystemSetting;
                }, false, Planet.Enums.Thread.TaskType.Default);
        }

        /// <summary>
        /// Raisers like this one check for subscribers first, because invoking an event with none
        /// throws.
        /// </summary>
        private void OnConnectingInterrupted(bool shouldReconnect)
        {
            if (ConnectingInterrupted != null)
            {
                ConnectingInterrupted(shouldReconnect);
            }
        }

        private void OnConnectionError()
        {
            // Clears the connect flags on the main thread, then leaves the choice between retrying
            // and showing the dialog to ProcessConnectionLost.
            _threadController.AddTaskToMainThread(() =>
            {
                _isConnecting = false;
                ConnectionStarted = false;
                ProcessConnectionLost();
            }, false, Planet.Enums.Thread.TaskType.Connection);
        }

        private void OnNetworkErrorHappened()
        {
            if (NetworkErrorHappened != null)
            {
                NetworkErrorHappened();
            }
        }

        private void OnReconnecting()
        {
            if (Reconnecting != null)
            {
                Reconnecting();
            }
        }

        private void OnUpdateNeeded(ClientUpdateUrgency clientUpdateUrgency, string marketUrl)
        {
            if (UpdateNeeded != null)
            {
                UpdateNeeded(clientUpdateUrgency, marketUrl);
            }
        }
    }
}
