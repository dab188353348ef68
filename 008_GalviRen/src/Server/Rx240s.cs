using System;

using GalviRen.Common;

/***********************************************
 *  時報処理（毎分）の巡回処理の一つ
 *  Rx240s.cs
 * *********************************************/
namespace GalviRen.Server
{
    public class Rx240s
    {
        /// <summary>
        /// Program.TimeChanged が Rx900s の実行中でなく Rip900s の要求も無い時に
        /// ThreadPool で起動する。処理の内容はこのソースのどこにも無い。(README)
        /// </summary>
        public void Execute(object obj)
        {
            try
            {
            }
            catch (Exception e)
            {
                Bf.Errorlog(e, "Rx240s.Execute");
            }
        }
    }
}
