/*
 * Wraps a WebSocketSharp connection, logs its open, message, error and close events, and forwards
 * each one to PPWebMsgManager. The handlers are attached in the constructor, so Connect can be
 * called right after construction. Send and Write both pass text straight to the socket. Disposing
 * the proxy closes the socket with the Away status.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using WebSocketSharp;
using System.Net.Sockets;

public class PPWebSocketProxy : IDisposable {
    private string _name;
    private int _id;
    private WebSocket _websocket;

    public PPWebSocketProxy(string url) {
        _websocket = new WebSocket(url);
        configure();
    }

    private void configure() {
        _websocket.OnOpen += (sender, e) => {
            onOpen();
        };
        _websocket.OnMessage += (sender, e) => {
            onMessage(e.Data);
        };
        _websocket.OnError += (sender, e) => {
            onError(e.Message);
        };
        _websocket.OnClose += (sender, e) => {
            onClose(e.Code, e.Reason);
        };
    }



    public void onOpen() {
        DebugConfig.DebugLog("WebSocket   onOpen ");
        PPWebMsgManager.Instance.onOpen();
    }

    public void onClose(ushort code, string reason) {
        DebugConfig.DebugLog(string.Format("WebSocket.onClose,Code:{0},Reason:{1}", code, reason));
        // The proxy closes its own side first, so the socket is already closed when the manager is
        // told.
        this.Close();
        PPWebMsgManager.Instance.onClose(code, reason);
    }

    public void onError(string errorMsg) {
        DebugConfig.DebugLog(string.Format("WebSocket.onError, errorMsg:{0}", errorMsg));
        PPWebMsgManager.Instance.onError(errorMsg);
    }

    public void onMessage(string msg) {
        DebugConfig.DebugLog(string.Format("WebSocket.onMessage,msg:{0} ", msg));
        PPWebMsgManager.Instance.onMessage(msg);
    }

    public void Send(string msg) {
        _websocket.Send(msg);
    }


    public bool isAlive() {
        return _websocket.IsAlive;
    }

    public void Close() {
        _websocket.Close(CloseStatusCode.Away);
    }

    public void Connect() {
        _websocket.Connect();
    }

    /// <summary>
    /// Same as Send.
    /// </summary>
    public void Write(string message) {
        _websocket.Send(message);
    }
    void IDisposable.Dispose() {
        Close();
    }
}
