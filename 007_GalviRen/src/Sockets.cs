/*
 * Per-connection socket wrapper that turns received chunks into complete messages and sends
 * replies over the same socket. ReceiveEdit is called once per completed asynchronous receive on
 * WorkSockets after Buffer has been filled. Its return value tells the caller whether to keep
 * receiving (1) or stop (9). Complete text, binary and ATM messages are handed to
 * OnlineDefine.ArrivedMethod through a reflected Receive method. The Send overloads add the "/EOT"
 * terminator the receiver looks for, and SendCallback completes each asynchronous send.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using GalviRen.Common;

namespace GalviRen {
    /// <summary>
    /// One instance per connection, since the partial-message buffers, the decoder and the binary
    /// counters all carry state from one receive call to the next.
    /// </summary>
    public class Sockets {
        /// <summary>
        /// Static, so the size passed to the int constructor also becomes the buffer size of every
        /// Sockets built later with the default constructor.
        /// </summary>
        public static int BufferSize = 8192;

        /// <summary>
        /// Receive area for the socket; ReceiveEdit reads only the first EndReceive bytes of it on
        /// each call.
        /// </summary>
        public byte[] Buffer;
        public Socket WorkSockets = null;
        private StringBuilder ReceiveData;
        /// <summary>
        /// Stateful UTF-8 decoder, so a multi-byte character split across two receive chunks is
        /// held back and completed on the next call instead of being garbled.
        /// </summary>
        private Decoder _textDecoder = Encoding.UTF8.GetDecoder();
        /// <summary>
        /// Header bytes of a binary message, from the leading '#' up to and including the '/' of
        /// "/LF".
        /// </summary>
        private byte[] ReceiveBinaryText;
        private byte[] ReceiveBinaryData;
        /// <summary>
        /// Starts true and is switched off by the first chunk beginning with '#'; nothing in this
        /// class sets it back to true.
        /// </summary>
        private bool _textMode = true;
        /// <summary>
        /// Offset in the first binary chunk where payload bytes start (header length plus "LF" plus
        /// the 15-digit length field).
        /// </summary>
        private int _textLength = 0;
        /// <summary>
        /// Header plus payload length; the binary message is complete once _recvLength reaches it.
        /// </summary>
        private int _allLength = 0;
        /// <summary>
        /// Bytes received for the binary message so far, header bytes included.
        /// </summary>
        private int _recvLength = 0;

        public Sockets() {
            Buffer = new byte[BufferSize];
        }
        public Sockets(int bufferSize) {
            // Overwrites the static BufferSize for the whole process, not only for this instance.
            BufferSize = bufferSize;
            Buffer = new byte[BufferSize];
        }

        // ==========================================================
        // 受信処理
        // ==========================================================
        public int ReceiveEdit(IAsyncResult ar) {
            Socket handler = WorkSockets;

            try {
                // The method returns 9 when receiving should stop (disconnect, finished binary
                // message, terminate command) and 1 when the caller should post another receive.
                int size = handler.EndReceive(ar); // ハンドラから受信したバイト数
                // Zero bytes from EndReceive means the peer closed the connection.
                if (size < 1) {
                    if (OnlineDefine.Display.Connection == 1) {
                        OnlineDefine.Console.Display(handler.RemoteEndPoint.ToString() + Global.SplitChar + "Disconnect");
                    }
                    if (OnlineDefine.Display.ConnectionLog == 1) {
                        Bf.Putfile(Bf.EventType.NORMAL, handler.RemoteEndPoint.ToString() + Global.SplitChar + "Disconnect");
                    }
                    return 9;
                }

                // Copy out just the received bytes, because Buffer is reused by the next receive.
                byte[] buf = new byte[size];
                Array.Copy(Buffer, buf, size);

                // OnlineCode 0 is the "#MCS" protocol: UTF-8 text ending with "/EOT", or a binary
                // message when the stream starts with '#'.
                if (SocketServer.OnlineCode == 0) {
                    // #MCS通信
                    if (_textMode && buf[0] != '#') {
                        // シリアライズデータ
                        char[] chars = new char[_textDecoder.GetCharCount(buf, 0, buf.Length)];
                        // New characters are appended to ReceiveData, so a message may arrive over
                        // several calls.
                        _textDecoder.GetChars(buf, 0, buf.Length, chars, 0);
                        if (ReceiveData == null) {
                            ReceiveData = new StringBuilder(new string(chars));
                        } else {
                            ReceiveData.Append(chars);
                        }

                        // Handles several messages in one chunk; every pass either dispatches one
                        // message or returns 1 when no complete terminator is left. This branch
                        // therefore never falls through to the binary code below.
                        while (true) {
                            // 受信データから終了が確認できた時点でデータを返す
                            int term = ReceiveData.ToString().IndexOf("/EOT", 0);
                            // term must be above 0; a "/EOT" at position 0 is not treated as a
                            // message and leads to return 1.
                            if (0 < term) {
                                // 受信結果データを作成
                                StringBuilder receiveData = new StringBuilder(ReceiveData.ToString().Substring(0, term));

                                if (OnlineDefine.Display.SendReceive == 1) {
                                    OnlineDefine.Console.Display(handler.RemoteEndPoint.ToString() + Global.SplitChar + "R L:" + receiveData.Length.ToString("00000000") + Global.SplitChar + receiveData);
                                }
                                if (OnlineDefine.Display.SendReceiveLog == 1) {
                                    Bf.Putfile(Bf.EventType.NORMAL, handler.RemoteEndPoint.ToString() + Global.SplitChar + "R L:" + receiveData.Length.ToString("00000000") + Global.SplitChar + receiveData); // FILELOG
                                }

                                if (OnlineDefine.DebugDelay) {
                                    // テスト用処理
                                    System.Threading.Thread.Sleep(6000);
                                }
                                if (OnlineDefine.DebugErrorSend) {
                                    // テスト用処理
                                    this.Send("Debug\tS\t9999\tサーバーはエラーステータスを強制的に送信しました。"); // テスト用
                                }

                                // With no handler registered, the message is dropped by removing
                                // it plus the 4 terminator characters.
                                if (OnlineDefine.ArrivedMethod == null) {
                                    // 受信処理未登録時はデータを削除
                                    ReceiveData.Remove(0, term + 4);
                                }
                                // When a handler is registered but the message is empty, the text
                                // is not removed here, so the same "/EOT" is found again on the
                                // next pass.
                                if (0 < receiveData.Length && OnlineDefine.ArrivedMethod != null) {
                                    Type itype = OnlineDefine.ArrivedMethod.GetType();
                                    // The handler is located by signature, Receive(Sockets,
                                    // StringBuilder), and only invoked when that public method
                                    // exists.
                                    System.Reflection.MethodInfo methodInfo = itype.GetMethod("Receive", new Type[] { typeof(Sockets), typeof(StringBuilder) });
                                    if (methodInfo != null) {           // facadeクラスのReceiveメソッドが存在した場合
                                        // 受信処理
                                        itype.InvokeMember("Receive", System.Reflection.BindingFlags.InvokeMethod, null, OnlineDefine.ArrivedMethod, new Object[] { this, receiveData });
                                    }

                                    // 受信処理に使用したデータを削除
                                    ReceiveData.Remove(0, term + 4);
                                    // Text left after the dispatched message is either a bare
                                    // "\t/EOT", which is discarded, or further data, which is
                                    // logged as an error but kept for the next pass of the loop.
                                    if (0 < ReceiveData.Length) {
                                        if (ReceiveData.ToString() == "\t/EOT") {       // 後続データは/EOTのみの場合
                                            ReceiveData.Length = 0; // 終端文字列削除
                                        } else {
                                            Bf.Putfile(Bf.EventType.ERROR, "%=============================");
                                            Bf.Putfile(Bf.EventType.ERROR, "");
                                            Bf.Putfile(Bf.EventType.ERROR, "");
                                            Bf.Putfile(Bf.EventType.ERROR, handler.RemoteEndPoint.ToString() + Global.SplitChar + "後続データ有 L:" + ReceiveData.Length.ToString("00000000") + Global.SplitChar + ReceiveData.ToString());      // FILE LOG
                                            Bf.Putfile(Bf.EventType.ERROR, "");
                                            Bf.Putfile(Bf.EventType.ERROR, "");
                                            Bf.Putfile(Bf.EventType.ERROR, "%=============================");
                                        }
                                    }
                                }
                            } else {
                                return 1;      // 同期非同期受信継続
                            }
                        }

                    }

                    // バイナリデータ
                    if (_textMode && buf[0] == '#') {
                        // A chunk starting with '#' while still in text mode opens a binary
                        // message, and every later chunk is treated as binary payload.
                        _textMode = false;

                        // 受信データのヘッダーからバイナリデータ部を取得できるか取得できた場合データ領域確保
                        for (int i = 1; i < buf.Length - 2; i++) {
                            if (buf[i] == '/' && buf[i + 1] == 'L' && buf[i + 2] == 'F') {
                                // Example: "/LF" at i = 10 stores header bytes 0..10 (11 bytes).
                                ReceiveBinaryText = new byte[i + 1];
                                Array.Copy(buf, 0, ReceiveBinaryText, 0, i + 1);

                                byte[] len = new byte[15];
                                // The 15 bytes right after "/LF" hold the payload length as text,
                                // parsed by Bf.ToInt32.
                                Array.Copy(buf, i + 3, len, 0, 15);

                                // Continuing the example with a payload length of 500: the payload
                                // starts at 10 + 18 = 28, so _textLength is 28 and _allLength is
                                // 528.
                                _allLength = i + 18 + Bf.ToInt32(Encoding.UTF8.GetString(len));
                                _recvLength = 0;
                                _textLength = i + 18;

                                ReceiveBinaryData = new byte[Bf.ToInt32(Encoding.UTF8.GetString(len))];
                                break;
                            }
                        }

                        try {
                            // Copies the payload part of the first chunk; a copy failure is logged
                            // and receiving continues.
                            Array.Copy(buf, _textLength, ReceiveBinaryData, _recvLength, buf.Length - _textLength);
                        } catch (Exception er) {
                            Bf.Errorlog(er, "ReceiveEdit/1");
                        }
                        // The whole chunk is counted, header included, so _recvLength is compared
                        // against _allLength, which also includes the header.
                        _recvLength += buf.Length;
                    } else {
                        try {
                            // Reached only in binary mode; example: after a first chunk of 8192
                            // bytes with _textLength 28, the next chunk goes to payload offset
                            // 8192 - 28 = 8164.
                            Array.Copy(buf, 0, ReceiveBinaryData, _recvLength - _textLength, buf.Length);
                        } catch (Exception er) {
                            Bf.Errorlog(er, "ReceiveEdit/2"); // ERRORLOG
                        }
                        _recvLength += buf.Length;
                    }

                    // バイナリの場合データが/EOTで終わらないから受信長で終了を判定

                    if (!_textMode) {
                        // Binary data carries no "/EOT", so completion is decided by the byte
                        // count alone.
                        if (_recvLength >= _allLength) {
                            if (OnlineDefine.Display.SendReceive == 1) {
                                OnlineDefine.Console.Display(handler.RemoteEndPoint.ToString() + Global.SplitChar + "R L:" + _allLength.ToString("00000000") + ".Binary Data Receive Complete");
                            }
                            if (OnlineDefine.Display.SendReceiveLog == 1) {
                                Bf.Putfile(Bf.EventType.NORMAL, handler.RemoteEndPoint.ToString() + Global.SplitChar + "R L:" + _allLength.ToString("00000000") + ".Binary Data Receive Complete"); // FILELOG
                            }

                            Type itype = OnlineDefine.ArrivedMethod.GetType();
                            // Binary handler signature is Receive(Sockets, byte[] header, byte[]
                            // payload).
                            System.Reflection.MethodInfo methodInfo = itype.GetMethod("Receive", new Type[] { typeof(Sockets), typeof(byte[]), typeof(byte[]) });
                            if (methodInfo != null) {           // facadeクラスのReceiveメソッドが存在した場合
                                // 受信処理
                                itype.InvokeMember("Receive", System.Reflection.BindingFlags.InvokeMethod, null, OnlineDefine.ArrivedMethod, new Object[] { this, ReceiveBinaryText, ReceiveBinaryData });
                            }

                            // Receiving stops after a full binary message.
                            return 9;   // 非同期受信終了
                        }
                    }
                }

                // OnlineCode 3 is the ATM link, whose data is EBCDIC text without a terminator.
                if (SocketServer.OnlineCode == 3) {
                    // ATM
                    Bf.Putfile(Bf.EventType.NORMAL, "ATM REAL RECEIVE DATA='" + Encoding.UTF8.GetString(buf) + "',EBCDIC");

                    String str1 = Encoding.UTF8.GetString(buf);
                    // 終了指令はサーバー自身からだけ受ける
                    if (16 <= str1.Length && str1.Substring(0, 16) == "SYSTEM TERMINATE" && FromServer()) {
                        Application.Exit();
                        return 9;
                    }

                    // Code page 20290 is an EBCDIC encoding, and it must be available in the
                    // runtime for GetEncoding to succeed.
                    Encoding enc = Encoding.GetEncoding(20290); // EBCDIC
                    String str = enc.GetString(buf);

                    // 先頭2文字を外す
                    str = str.Substring(2, str.Length - 2);

                    // The first two decoded characters were stripped just above; the rest is
                    // appended to any text still held.
                    if (ReceiveData == null) {
                        ReceiveData = new StringBuilder();
                    }
                    ReceiveData.Append(str);

                    // Each chunk passes everything accumulated so far as one message, since there
                    // is no terminator to split on.
                    StringBuilder receiveData = new StringBuilder(ReceiveData.ToString());

                    // 受信処理
                    if (OnlineDefine.ArrivedMethod != null) {
                        Type itype = OnlineDefine.ArrivedMethod.GetType();
                        System.Reflection.MethodInfo methodInfo = itype.GetMethod("Receive", new Type[] { typeof(Sockets), typeof(StringBuilder) });
                        if (methodInfo != null) {           // facadeクラスのReceiveメソッドが存在した場合
                            // 受信処理
                            itype.InvokeMember("Receive", System.Reflection.BindingFlags.InvokeMethod, null, OnlineDefine.ArrivedMethod, new Object[] { this, receiveData });
                        }
                        // Cleared only when a handler is registered, so without one the text keeps
                        // growing across chunks.
                        ReceiveData.Length = 0; //初期化
                    }
                }
                return 1;   // 同期非同期受信継続
            } catch (SocketException) {
                // Socket errors are not reported and simply return 1 like a normal continuation.
                return 1;
            } catch (Exception ex) {
                OnlineDefine.Console.DisplayError(handler.RemoteEndPoint.ToString() + Global.SplitChar + "ReceiveEdit", ex);
                return 1;
            }
        }


        // 要求元がサーバー自身のアドレスか
        public bool FromServer() {
            // True when the remote and local IP addresses match, for example on a loopback
            // connection; ports are not compared.
            return ((IPEndPoint)WorkSockets.RemoteEndPoint).Address.Equals(((IPEndPoint)WorkSockets.LocalEndPoint).Address);
        }

        // ==========================================================
        // 送信処理
        // ==========================================================
        public void Send(StringBuilder sendData) {
            // Both short overloads send one finished message ending with "/EOT".
            Send(sendData, false);
        }
        public void Send(String sendData) {
            Send(sendData, false);
        }

        public void Send(StringBuilder sendData, bool sendContinue) {
            try {
                string strData = sendData.ToString();
                // sendContinue = true sends a part without the terminator, so the peer keeps
                // buffering until a later send adds it.
                if (!sendContinue) {       // 後続データフラグあったときは付与しない
                    strData += "/EOT"; // 付与する
                }
                byte[] byteData = System.Text.Encoding.UTF8.GetBytes(strData);

                // ログ処理
                if (OnlineDefine.Display.SendReceive == 1) {
                    // The logged length is the UTF-8 byte count including "/EOT".
                    OnlineDefine.Console.Display(WorkSockets.RemoteEndPoint + Global.SplitChar + "S L:" + byteData.Length.ToString("00000000") + " \t" + sendData);
                }
                if (OnlineDefine.Display.SendReceiveLog == 1) {
                    Bf.Putfile(Bf.EventType.NORMAL, WorkSockets.RemoteEndPoint + Global.SplitChar + "S L:" + byteData.Length.ToString("00000000") + " \t" + sendData.ToString()); // FILELOG
                }

                if (SocketServer.OnlineCode == 3) {
                    // ATMは文字コードがちがうのでめんどくさい。。。
                    Encoding jisEncoding = Encoding.GetEncoding(20290); // EBCDIC
                    // The ATM path encodes sendData itself, so the "/EOT" added to strData is not
                    // sent, and the bytes sent differ from the logged length.
                    byte[] jisStr = jisEncoding.GetBytes(sendData.ToString());
                    WorkSockets.BeginSend(jisStr, 0, jisStr.Length, SocketFlags.None, new AsyncCallback(SendCallback), WorkSockets);
                } else {
                    WorkSockets.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(SendCallback), WorkSockets); // 非同期送信
                }
            } catch (Exception ex) {
                OnlineDefine.Console.DisplayError(WorkSockets.RemoteEndPoint.ToString() + Global.SplitChar + "Send", ex);
            }
        }
        /// <summary>
        /// Raw bytes are sent as given, with no terminator, no encoding and no logging.
        /// </summary>
        public void Send(byte[] bytearray) {
            try {
                WorkSockets.BeginSend(bytearray, 0, bytearray.Length, SocketFlags.None, new AsyncCallback(SendCallback), WorkSockets);
            } catch (Exception ex) {
                OnlineDefine.Console.DisplayError(WorkSockets.RemoteEndPoint.ToString() + Global.SplitChar + "Send", ex);
            }
        }
        /// <summary>
        /// Unlike the StringBuilder overload, this one has no ATM branch and always sends UTF-8.
        /// </summary>
        public void Send(String sendData, bool sendContinue) {
            try {
                if (!sendContinue) {        // 後続データフラグあったときは付与しない
                    sendData += "/EOT";     // 付与する
                }
                byte[] byteData = System.Text.Encoding.UTF8.GetBytes(sendData);

                // ログ処理
                if (OnlineDefine.Display.SendReceive == 1) {
                    OnlineDefine.Console.Display(WorkSockets.RemoteEndPoint + Global.SplitChar + "S L:" + byteData.Length.ToString("00000000") + " \t" + sendData);
                }
                if (OnlineDefine.Display.SendReceiveLog == 1) {
                    // The file log holds only the message text, without endpoint or length.
                    Bf.Putfile(Bf.EventType.NORMAL, sendData); // FILELOG
                }

                WorkSockets.BeginSend(byteData, 0, byteData.Length, SocketFlags.None, new AsyncCallback(SendCallback), WorkSockets); // 非同期送信
            } catch (Exception ex) {
                OnlineDefine.Console.DisplayError(WorkSockets.RemoteEndPoint.ToString() + Global.SplitChar + "SServer.Send", ex);
            }
        }

        // 送信終了
        private void SendCallback(IAsyncResult ar) {
            // The socket comes from the state object passed to BeginSend, not from WorkSockets.
            Socket handler = (Socket)ar.AsyncState;

            try {
                // EndSend completes the asynchronous send and raises any send error, which is then
                // shown through the console error display.
                int byteSend = handler.EndSend(ar);
            } catch (Exception er) {
                OnlineDefine.Console.DisplayError(handler.RemoteEndPoint.ToString() + Global.SplitChar + "SServer.SendCallback", er);
            }
        }

    } // ソケットクラスここまで

} // 名前空間
