/*
 * Takes a request from the socket layer, copies it with the connection into a new FunctionExecute,
 * and queues the matching Execute method on the thread pool so the caller returns without waiting.
 * The text overload queues ExecuteMain; the binary overload decodes its header as UTF-8 and queues
 * ExecuteBinary.
 */
using System;
using System.Data;
using System.Text;

using GalviRen;

using GalviRen.Common;
using GalviRen.Server;

namespace GalviRen.Server
{
	/// <summary>処理実行</summary>
	public class OnlineReceive 
	{
		//<クライアント受信文字列>
		public void Receive(
			GalviRen.Sockets handler
			, System.Text.StringBuilder arrivalData
		)
		{
			// This catch covers only setup and queueing; exceptions inside ExecuteMain occur on a
			// pool thread and are handled there.
			try
			{
                FunctionExecute execute = new FunctionExecute();
                execute.Handler = handler;
                // A fresh StringBuilder is built so later changes the caller makes to arrivalData
                // do not reach the queued work.
                execute.ArrivalText = new StringBuilder(arrivalData.ToString());
                //<処理本体を起動>
                System.Threading.ThreadPool.QueueUserWorkItem(
                    new System.Threading.WaitCallback(execute.ExecuteMain)
                    );

			}
			catch(Exception ex)
			{
				// A failure here is only logged; no reply is sent to the client.
				Bf.Errorlog(ex,"Receive");
			}
		}
		//<クライアント受信バイナリ>
        public void Receive(
            GalviRen.Sockets handler
            , byte[] arrivalText
            , byte[] arrivalData
        )
        {
            try
            {
                FunctionExecute execute = new FunctionExecute();
                execute.Handler = handler;
                execute.ArrivalText = new StringBuilder((System.Text.Encoding.UTF8).GetString(arrivalText));
                // The payload is copied into a new array for the same reason the text is rebuilt
                // above.
                execute.ArrivalBinary = new byte[arrivalData.Length];
                Array.Copy(arrivalData,execute.ArrivalBinary,execute.ArrivalBinary.Length);
                //<処理本体を起動>
                System.Threading.ThreadPool.QueueUserWorkItem(
                    new System.Threading.WaitCallback(execute.ExecuteBinary)
                    );

            }
            catch(Exception ex)
            {
                Bf.Errorlog(ex,"Receive:Binary");
            }
        }
	}
}
