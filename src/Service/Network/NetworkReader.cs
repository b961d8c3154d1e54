/*
 * Reads events from a stream on its own thread until it is stopped or an error occurs. SetStream
 * must come before Start, which throws without a stream. Each parsed event has its processing
 * queued on the thread controller with the event's own priority and task type, and EventReceived
 * is raised on the reader thread. Any exception raises IOFailed and stops the reader.
 */
using System;
using System.IO;
using System.Threading;
using Planet.Controller;
using Planet.Model.Network;
using Planet.Model.Network.Protobuf;
using Planet.Model.Network.Protobuf.Event;
using Planet.Tools;

namespace Planet.Service.Network
{
    public class NetworkReader : INetworkProcessor, INetworkReader
    {
        private readonly IProcessEventService _processEventService;
        private readonly IProtoEventParser _protoEventParser;
        private readonly IThreadController _threadController;
        private Stream _stream;
        private Thread _thread;
        private bool _shouldRun = true;

        public NetworkReader(IProtoEventParser protoEventParser, IThreadController threadController, IProcessEventService processEventService)
        {
            _protoEventParser = protoEventParser;
            _threadController = threadController;
            _processEventService = processEventService;
        }

        public event Action IOFailed;
        public event Action<ProtoEvent> EventReceived;

        public void Start()
        {
            if (_stream == null)
            {
                throw new Exception("NetworkReader (stream not initialize)");
            }

            _shouldRun = true;
            _thread = new Thread(Read);
            _thread.Start();
        }

        public void Stop()
        {
            // Only clears the flag and the stream; the thread leaves its loop once the current
            // parse returns or throws.
            _shouldRun = false;
            _stream = null;
        }

        public void SetStream(Stream stream)
        {
            _stream = stream;
        }

        private void Read()
        {
            while (_shouldRun)
            {
                try
                {
                    if (_stream == null)
                    {
                        break;
                    }
                    // A null result is skipped and the loop reads again.
                    var protoEvent = _protoEventParser.Parse(_stream);

                    if (protoEvent != null)
                    {
                        // Processing is queued instead of run here, so the reader thread goes
                        // straight back to reading.
                        _threadController.AddTask(() => protoEvent.ProcessEvent(_processEventService), protoEvent.EventPriority, protoEvent.TaskType, false);
                        if (EventReceived != null)
                        {
                            EventReceived(protoEvent);
                        }
                    }
                }
                catch
                {
                    // Any failure, from the stream or the parser, ends reading: IOFailed is raised
                    // and Stop makes the loop exit.
                    if (IOFailed != null)
                    {
                        IOFailed();
                    }
                    Stop();
                }
            }
        }
    }
}
