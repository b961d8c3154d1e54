/*
 * Sends queued actions on a background thread, one at a time in queue order, to a stream set
 * before Start. Send may be called from any thread; it enqueues under a lock and signals the event
 * that wakes the writer. Sending is set by each Send and cleared when the writer has drained the
 * queue, and NetworkService polls it. Any failure raises IOFailed and stops the writer, discarding
 * whatever is still queued.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Planet.Tools;

namespace Planet.Service.Network
{
public class NetworkWriter : INetworkProcessor, INetworkWriter
    {
         /// <summary>
         /// Auto-reset, so a signal given while the writer is busy is kept and its next WaitOne
         /// returns at once, picking up actions queued after its last check.
         /// </summary>
         private readonly AutoResetEvent _waitSync = new AutoResetEvent(false);
        private readonly Queue<ProtoAction> _queue = new Queue<ProtoAction>();
        private Stream _stream;
        private Thread _thread;
        private bool _shouldRun = true;

        public NetworkWriter()
        {
        }

        public event Action IOFailed;
        public event Action<ProtoAction> ActionSent;

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkWriter (stream not initialize)");
            }

            _shouldRun = true;
            _thread = new Thread(Write);
            _thread.Start();
        }

        public void Stop()
        {
            _shouldRun = false;
            lock (_queue)
            {
                _queue.Clear();
            }
            // Wakes a waiting writer so it sees the cleared flag and exits.
            _waitSync.Set();
            _stream = null;
        }

        public void SetStream(Stream stream)
        {
            _stream = stream;
        }

        public void Send(ProtoAction action)
        {
            // Set before enqueueing so the action counts as pending from the start.
            Sending = true;
            lock (_queue)
            {
                _queue.Enqueue(action);
            }
            _waitSync.Set();
        }

        public bool Sending { get; private set; }

        private void Write()
        {
            while (_shouldRun)
            {
                while (_queue.Count > 0)
                {
                    if (!_shouldRun)
                    {
                        return;
                    }
                    try
                    {
                        ProtoAction protoAction;
                        lock (_queue)
                        {
                            protoAction = _queue.Dequeue();
                        }
                        
                        if (protoAction == null)
                        {
                            Logger.LogError("Action is null");
                            // A null action is handled like an IO failure through the catch below.
                            throw new Exception("Action is null");
                        }
                        
                        protoAction.Serialize(_stream);

                        if (ActionSent != null)
                        {
                            ActionSent(protoAction);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.LogError(e.ToString());
                        if (IOFailed != null)
                        {
                            IOFailed();
                        }
                        Stop();
                    }
                }
                // Queue drained: marks the writer idle and sleeps until Send or Stop signals.
                Sending = false;
                _waitSync.WaitOne();
            }
        }
    }
}
