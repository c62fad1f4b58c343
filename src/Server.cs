/*
 * Runs a TCP listener on the configured address and port for the life of this component. Awake
 * binds, listens and starts an accept loop that reuses one args object for every connection. Each
 * accepted client gets a single receive. When that receive completes with data, the client is sent
 * two framed messages built by SendAsyncEventArgs. OnDestroy closes the listening socket.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;

public class Server : MonoBehaviour
{
    public string address;
    public int port;
    Socket _server;

    void Awake()
    {
        _server = new Socket(AddressFamily.InterNetwork,SocketType.Stream,ProtocolType.Tcp);
        _server.Bind(new IPEndPoint(IPAddress.Parse(address),port));
        // Up to 50 connections may queue while waiting to be accepted.
        _server.Listen(50);

        // Accept
        SocketAsyncEventArgs arg = new SocketAsyncEventArgs();
        // Completed fires only when AcceptAsync finishes asynchronously; if it returns false
        // synchronously the handler is called directly.
        arg.Completed += Accept;
        if(!_server.AcceptAsync(arg))
        {
            Accept(_server,arg);
        }
    }

    void OnDestroy()
    {
        _server.Close();
    }

    Socket _acceptSocket;
    void Accept(object sender,SocketAsyncEventArgs e)
    {
        if(e.SocketError != SocketError.Success || e.AcceptSocket == null)
        {
            return;
        }

        // 保存当前连接
        _acceptSocket = e.AcceptSocket;

        // 接收客户端数据
        SocketAsyncEventArgs arg = new SocketAsyncEventArgs();
        byte[] buffer = new byte[2048];
        arg.SetBuffer(buffer,0,buffer.Length);
        // The UserToken carries the client socket, so Recieve knows which client to reply to. Each
        // receive reads at most 2048 bytes.
        arg.UserToken = e.AcceptSocket;
        arg.Completed += Recieve;
        e.AcceptSocket.ReceiveAsync(arg);

        // 继续接收请求
        e.AcceptSocket = null;
        if(!_server.AcceptAsync(e))
        {
            Accept(sender,e);
        }
    }

    void Recieve(object sender,SocketAsyncEventArgs e)
    {
        // 检查请求是否有效
        if(e.BytesTransferred <= 0 || e.SocketError != SocketError.Success)
        {
            return;
        }

        // 发送
        SocketAsyncEventArgs arg = new SocketAsyncEventArgs();
        Message msg = new Message(1,2);
        msg.Push(123456).PushEnd();
        arg.SetBuffer(msg.message,0,msg.message.Length);
        arg.Completed += Send;
        // 发送两份数据，模拟自动分配
        Socket client = (Socket)e.UserToken;
        // The two sends are separate messages carrying 45554 and 4555434.
        client.SendAsync(SendAsyncEventArgs(45554));
        client.SendAsync(SendAsyncEventArgs(4555434));
    }

    void Send(object sender,SocketAsyncEventArgs e)
    {
        // 检查发送是否有效
        if(e.SocketError != SocketError.Success)
        {
            return;
        }

    }

    SocketAsyncEventArgs SendAsyncEventArgs(int i)
    {
        // 发送
        SocketAsyncEventArgs arg = new SocketAsyncEventArgs();
        // Each message holds the int, then the characters of "sgs", then the PushEnd marker; the
        // buffer covers msg.message in full.
        Message msg = new Message(0,0);
        string str = "sgs";
        msg.Push(i).Push(str.ToCharArray()).PushEnd();
        arg.SetBuffer(msg.message,0,msg.message.Length);
        arg.Completed += Send;
        return arg;
    }

}
