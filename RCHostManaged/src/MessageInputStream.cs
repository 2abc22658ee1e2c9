/*
 * Reassembles messages from bytes that arrive in arbitrary pieces. Write appends them to a 64 KiB
 * ring buffer and runs a three-state parser that reads the big-endian type, then the big-endian
 * size, then the body. Each completed Message is queued for TryRead. Parser state persists between
 * writes, so a frame split across several Write calls resumes where it stopped.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Net;

namespace RCHostManaged
{
    public class MessageInputStream
    {
        private RingBufferStream _ringBuffer = new RingBufferStream(1024u * 64u);
        private BinaryReader _reader;

        private State _currentState = State.READ_MESSAGE_TYPE;
        private MessageType _currentType;
        private int _currentSize;

        private ConcurrentQueue<Message> _messages = new ConcurrentQueue<Message>();

        public MessageInputStream()
        {
            _reader = new BinaryReader(_ringBuffer);
        }

        public void Write(byte[] bytes, int offset, int count)
        {
            _ringBuffer.Write(bytes, offset, count);

            ParseMessages();
        }

        /// <summary>
        /// Returns false when no complete message is waiting.
        /// </summary>
        public bool TryRead(out Message message)
        {
            return _messages.TryDequeue(out message);
        }

        /// <summary>
        /// Loops until the current state lacks enough buffered bytes, so one Write can yield
        /// several messages or none.
        /// </summary>
        private void ParseMessages()
        {
            while (true)
            {
                switch (_currentState)
                {
                    case State.READ_MESSAGE_TYPE:
                        if (_ringBuffer.Length < sizeof(int))
                            return;
                        _currentType = new MessageType(IPAddress.NetworkToHostOrder(_reader.ReadInt32()));
                        _currentState = State.READ_MESSAGE_SIZE;
                        break;
                    case State.READ_MESSAGE_SIZE:
                        if (_ringBuffer.Length < sizeof(int))
                            return;
                        _currentSize = IPAddress.NetworkToHostOrder(_reader.ReadInt32());
                        if (_currentSize < 0)
                            throw new InvalidDataException("Message size must not be negative.");
                        // A body larger than the ring buffer could never be fully buffered either.
                        if (_currentSize > 1024 * 64)
                            throw new InvalidDataException("Message size exceeds the input buffer capacity.");
                        _currentState = State.READ_MESSAGE_CONTENT;
                        break;
                    case State.READ_MESSAGE_CONTENT:
                        // A size of 0 passes at once and queues a message with an empty, not null,
                        // body.
                        if (_ringBuffer.Length < _currentSize)
                            return;
                        _messages.Enqueue(new Message(_currentType, _reader.ReadBytes(_currentSize)));
                        _currentState = State.READ_MESSAGE_TYPE;
                        break;
                }
            }
        }

        enum State
        {
            READ_MESSAGE_TYPE,
            READ_MESSAGE_SIZE,
            READ_MESSAGE_CONTENT
        }
    }
}
