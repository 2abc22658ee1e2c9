/*
 * Tests send messages through the static Log helpers and check what reaches writers registered
 * with GlobalLog. SetUp registers a fresh recording writer, and TearDown removes it and resets the
 * level to AllMessages, so a level set by one test does not carry into the next. Each writer
 * stores a message as type, text, indentation and tag joined by colons, which lets the tests
 * compare exact strings.
 */
using System.Collections.Generic;
using ManagedBase.LogManaged;
using NUnit.Framework;

namespace ManagedBase.Tests
{
    [TestFixture]
    public class GlobalLogTests
    {
        /// <summary>
        /// The writer serves as both a global writer and a log sender; HandleLogMessage forwards to
        /// WriteToLog so both paths record the same format.
        /// </summary>
        private class Writer : GlobalLogWriterInterface, LogInterface
        {
            public List<string> Lines = new List<string>();

            public void WriteToLog(LogMsgType MsgType, string sText, int iIndentation, string sTag)
            {
                Lines.Add(MsgType + ":" + sText + ":" + iIndentation + ":" + sTag);
            }

            public void HandleLogMessage(LogMsgType MsgType, string sText, int iIndentation, string sTag)
            {
                WriteToLog(MsgType, sText, iIndentation, sTag);
            }
        }

        private Writer _writer;

        [SetUp]
        public void SetUp()
        {
            _writer = new Writer();
            GlobalLog.RegisterLogWriter(_writer);
        }

        [TearDown]
        public void TearDown()
        {
            GlobalLog.DeregisterLogWriter(_writer);
            GlobalLog.SetLogLevel(LogMsgType.AllMessages);
        }

        [Test]
        public void LogPassesEachMessageThroughTheNativeLogToTheRegisteredWriters()
        {
            Writer second = new Writer();
            GlobalLog.RegisterLogWriter(second);
            try
            {
                // Arguments are formatted into the text, while a call with no arguments keeps
                // braces literally, as the expected "no {braces} formatted" shows.
                Log.Warning("{0} of {1}", "3", "4");
                Log.Dev("no {braces} formatted");
            }
            finally
            {
                GlobalLog.DeregisterLogWriter(second);
            }
            // Messages arrive with indentation 0 and an empty tag, in call order, and every
            // registered writer receives the same list.
            Assert.That(_writer.Lines, Is.EqualTo(new[] { "Warning:3 of 4:0:", "Dev:no {braces} formatted:0:" }));
            Assert.That(second.Lines, Is.EqualTo(_writer.Lines));
        }

        [Test]
        public void LogWithASenderGoesToThatSenderOnly()
        {
            Writer sender = new Writer();
            // With a sender given, the message goes only to that sender, so the globally
            // registered writer stays empty; the unformatted "{bad}" is again kept as written.
            Log.Error(sender, "failed: {0}", "x");
            Log.FatalError(sender, "{bad}");
            Assert.That(sender.Lines, Is.EqualTo(new[] { "Error:failed: x:0:", "FatalError:{bad}:0:" }));
            Assert.That(_writer.Lines, Is.Empty);
        }

        [Test]
        public void LogLevelDropsMoreVerboseMessages()
        {
            // At Warning level, Info and Success are dropped while Warning and SeriousWarning
            // pass; at None even FatalError is dropped.
            GlobalLog.SetLogLevel(LogMsgType.Warning);
            Assert.That(GlobalLog.GetLogLevel(), Is.EqualTo(LogMsgType.Warning));
            Log.Info("dropped");
            Log.Success("dropped");
            Log.Warning("kept");
            Log.SeriousWarning("kept");
            Assert.That(_writer.Lines, Is.EqualTo(new[] { "Warning:kept:0:", "SeriousWarning:kept:0:" }));

            GlobalLog.SetLogLevel(LogMsgType.None);
            Log.FatalError("dropped");
            Assert.That(_writer.Lines.Count, Is.EqualTo(2));
        }

        [Test]
        public void DeregisteredWriterGetsNothingAndAnUnknownWriterChangesNothing()
        {
            Writer other = new Writer();
            GlobalLog.RegisterLogWriter(other);
            // Deregistering a writer that was never registered changes nothing.
            GlobalLog.DeregisterLogWriter(new Writer());
            GlobalLog.DeregisterLogWriter(other);
            Log.Info("still passed");
            // After the last writer is removed, "nobody" is recorded nowhere, and registering
            // _writer again makes it receive messages once more.
            GlobalLog.DeregisterLogWriter(_writer);
            Log.Info("nobody");
            Assert.That(other.Lines, Is.Empty);
            Assert.That(_writer.Lines, Is.EqualTo(new[] { "Info:still passed:0:" }));

            GlobalLog.RegisterLogWriter(_writer);
            Log.Info("again");
            Assert.That(_writer.Lines.Count, Is.EqualTo(2));
        }
    }
}
