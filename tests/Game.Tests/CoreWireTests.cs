/*
 * Runs ClientSocket against a loopback TcpListener, with the test playing the server. The first
 * test reads the client's request with Message.ReadFrame and writes back a reply built by
 * Message.ToFrame. It then polls ClientSocket.instance.message until the socket's reader has
 * queued that reply. The second test closes the server's end and checks that the socket notices
 * and drops later sends. Both tests use the one shared ClientSocket.instance and the shared Engine
 * collection, so each must call Connect before anything else touches the socket.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    [Collection("Engine")]
    public class CoreWireTests
    {
        /// <summary>
        /// A request leaves ClientSocket as one frame and a reply comes back through its queue,
        /// read field by field, and again after Clear.
        /// </summary>
        [Fact]
        public void RequestAndReplyCrossTheSocketAsFrames()
        {
            // Port 0 lets the system choose a free port, and Connect reads the chosen port back
            // from LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ClientSocket.instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                // AcceptTcpClient blocks until a connection is pending; Connect has already run,
                // so it returns at once.
                using (TcpClient server = listener.AcceptTcpClient())
                {
                    Assert.True(ClientSocket.instance.IsConnected());
                    NetworkStream stream = server.GetStream();

                    ClientSocket.instance.SendMessage((int)Major.XG_BASE, 43, (byte)2, 7, "rose");
                    Message request = Message.ReadFrame(stream);
                    // The frame carries 743 for Major.XG_BASE with minor 43; the reply's 744 below
                    // comes from minor 44 in the same way.
                    Assert.Equal(743, request.protocol);
                    byte slot = 0;
                    int count = 0;
                    string name = null;
                    // Fields pop in the order they were sent, and each Pop returns the message, so
                    // the calls chain.
                    request.Pop(ref slot).Pop(ref count).Pop(ref name);
                    Assert.Equal(new object[] { (byte)2, 7, "rose" }, new object[] { slot, count, name });

                    byte[] reply = Message.ToFrame((int)Major.XG_BASE, 44, -5, "done");
                    // The frame's first four bytes hold its whole length, header included.
                    Assert.Equal(reply.Length, BitConverter.ToInt32(reply, 0));
                    stream.Write(reply, 0, reply.Length);

                    Message msg = null;
                    // Polls up to 500 times at 10 ms each, about five seconds, and stops at the
                    // first non-null message.
                    for (int i = 0; i < 500 && (msg = ClientSocket.instance.message) == null; i++)
                    {
                        Thread.Sleep(10);
                    }
                    Assert.NotNull(msg);
                    Assert.Equal(744, msg.protocol);
                    int result;
                    string text;
                    msg.Pop(out result).Pop(out text);
                    Assert.Equal(-5, result);
                    Assert.Equal("done", text);
                    // Clear moves reading back to the first field, so -5 pops a second time.
                    msg.Clear();
                    msg.Pop(out result);
                    Assert.Equal(-5, result);
                    // Only one reply was sent, and once it has been taken the property yields
                    // null.
                    Assert.Null(ClientSocket.instance.message);
                }
            }
            finally
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// When the server closes the connection the socket reports it and drops later requests.
        /// </summary>
        [Fact]
        public void ClosedConnectionIsReportedAndRequestsAreDropped()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ClientSocket.instance.Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
                listener.AcceptTcpClient().Close();
                // Gives the socket up to about five seconds to notice that the server closed the
                // connection.
                for (int i = 0; i < 500 && ClientSocket.instance.IsConnected(); i++)
                {
                    Thread.Sleep(10);
                }
                Assert.False(ClientSocket.instance.IsConnected());
                // With the connection gone the request is dropped, so no reply can arrive to fill
                // the queue.
                ClientSocket.instance.SendMessage((int)Major.XG_BASE, 0);
                Assert.Null(ClientSocket.instance.message);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
