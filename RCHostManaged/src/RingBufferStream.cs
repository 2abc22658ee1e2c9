/*
 * Provides a fixed-capacity FIFO byte buffer exposed as a non-seekable Stream: Write appends at a
 * head position and Read consumes from a tail position, both wrapping around the end of the array.
 * Only the tail index and the count of unread bytes are stored, and the head is derived from them.
 * Reads return what is available, down to zero, while a write that does not fit is rejected whole.
 */
using System;
using System.Linq;
using System.IO;
using System.Diagnostics;

namespace RCHostManaged
{
  class RingBufferStream : System.IO.Stream
  {
    public RingBufferStream(uint size)
    {
      _buffer = new byte[size];
    }

    /// <summary>
    /// Consumes bytes: moves the read index forward, wrapping at the array end, and shrinks the
    /// unread count.
    /// </summary>
    private void AdvanceTail(int offset)
    {
      Debug.Assert(offset >= 0 && offset <= _available);

      _tail = (_tail + offset) % _buffer.Length;
      _available -= offset;
    }

    /// <summary>
    /// The head is derived from tail plus available, so growing the count is all that is needed to
    /// move it.
    /// </summary>
    private void AdvanceHead(int offset)
    {
      Debug.Assert(offset >= 0 && offset + _available <= _buffer.Length);
      _available += offset;
    }

    /// <summary>
    /// Example: length 8, tail 6, available 4 gives head (6+4)%8 = 2.
    /// </summary>
    int GetHead()
    {
      return (_tail + _available) % _buffer.Length;
    }

    #region Stream Overrides

    public override void Flush()
    {

    }

    public override void SetLength(long value)
    {
      throw new NotSupportedException();
    }

    public override long Seek(long offset, SeekOrigin origin)
    {
      throw new NotSupportedException();
    }

    public override int Read(byte[] buffer, int offset, int count)
    {
      if (count > 0)
      {
        // Copies only up to the array end, because the unread region may wrap. Example: length 8,
        // tail 6, available 4, count 5 copies min(5,2,4)=2 bytes, leaving tail 0; the recursive
        // call copies the remaining 2.
        int numBytes = Math.Min(Math.Min(count, _buffer.Length - _tail), _available);

        // Returns immediately when empty instead of blocking for data.
        if (numBytes == 0)
          return 0;

        Buffer.BlockCopy(_buffer, _tail, buffer, offset, numBytes);
        AdvanceTail(numBytes);

        return numBytes + Read(buffer, offset + numBytes, count - numBytes);
      }
      else
        return 0;
    }

    public override void Write(byte[] buffer, int offset, int count)
    {
      if (count > 0)
      {
        // Rejects the whole write when free space is short, so no partial data is stored.
        if (count + _available > _buffer.Length)
          throw new IOException("Data doesn't fit into the buffer");

        // Example: length 8, tail 6, available 1 puts the head at 7; writing 3 bytes stores 1
        // here, and the recursive call stores the other 2 at index 0.
        var numBytes = Math.Min(count, _buffer.Length - GetHead());

        Buffer.BlockCopy(buffer, offset, _buffer, GetHead(), numBytes);
        AdvanceHead(numBytes);

        Write(buffer, offset + numBytes, count - numBytes);
      }
    }

    public override bool CanRead
    {
      get { return true; }
    }

    public override bool CanSeek
    {
      get { return false; }
    }

    public override bool CanWrite
    {
      get { return true; }
    }

    /// <summary>
    /// Reports the number of unread bytes, not the capacity.
    /// </summary>
    public override long Length
    {
      get { return _available; }
    }

    public override long Position
    {
      get
      {
        return 0;
      }
      set
      {
        throw new NotSupportedException();
      }
    }

    #endregion

    private byte[] _buffer;
    private int _tail = 0;

    private int _available = 0;

  }
}
