using System;

using GalviRen.Common;

namespace GalviRen
{
    /// <summary>
    /// Internet login class
    /// </summary>

    public class CSLogin
    {
        #region Online

        private static Object thisLock = new Object();        

        /// * Online Session

        public struct OnlineStruct
        {
            public Int32 KeyNo;
            public String SerialNo;
            public String IpAddress;
            public String Port;
            public Int16 Company;
            public Int16 Shop;
            public Int16 Desk;
            public Int32 User;
            public Int32 LoginDate;
            public Int32 LoginTime;
            public Int32 AccessDate;
            public Int32 AccessTime;
            public String RequestPort;
            public Int32 Terminal;

        }

        public static System.Collections.Generic.List<OnlineStruct> Online = new System.Collections.Generic.List<OnlineStruct>();
        
        

        /// <summary> insert </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="ipAddress">Ip Address</param>
        /// <param name="port">Port</param>
        /// <param name="company">Company</param>
        /// <param name="shop">Shop</param>
        /// <param name="user">User</param>
        /// <param name="requestPort">RequestPort</param>
        /// <param name="terminal">Terminal</param>
        /// <retuns>OnlineStruct</retuns>

        public static OnlineStruct Insert(String serialNo, String ipAddress, String port, Int16 company, Int16 shop, Int32 user, String requestPort, Int32 terminal)
        {
            return Insert(serialNo, ipAddress, port, company, shop, user, Bf.SysDate(), Bf.SysTime(), Bf.SysDate(), Bf.SysTime(), requestPort, terminal);
        }

        public static OnlineStruct Insert(String serialNo, String ipAddress, String port, Int16 company, Int16 shop, Int32 user, Int32 loginDate, Int32 loginTime, Int32 accessDate, Int32 accessTime, String requestPort, Int32 terminal)
        {
            OnlineStruct OnlineMap = new OnlineStruct();

            try
            {
                //--------------------
                /// * Check Working
                //--------------------
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].IpAddress == ipAddress)
                    {
                        return Online[i];
                    }
                }

                OnlineMap.KeyNo = 0;
                OnlineMap.SerialNo = serialNo;
                OnlineMap.IpAddress = ipAddress;
                OnlineMap.Port = port;
                OnlineMap.Company = company;
                OnlineMap.Shop = shop;
                OnlineMap.Desk = 0;
                OnlineMap.User = user;
                OnlineMap.LoginDate = Bf.SysDate();
                OnlineMap.LoginTime = Bf.SysTime();
                OnlineMap.AccessDate = Bf.SysDate();
                OnlineMap.AccessTime = Bf.SysTime();
                OnlineMap.RequestPort = (Bf.ToInt32(requestPort) == 0) ? OnlineDefine.MyPort : requestPort;
                OnlineMap.Terminal = terminal;

                lock (thisLock)
                {
                    Online.Add(OnlineMap);
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "CSLogin.Insert");
            }


            return OnlineMap;

        }

        /// <summary> get index </summary>
        /// <param name="user">User</param>
        /// <returns>Index</returns>

        public static Int32 GetIndex(Int32 user)
        {
            //--------------------------
            /// * Find User.
            //--------------------------
            try
            {
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].User == user)
                    {
                        return i;
                    }
                    if (Online[i].User == 0)
                    {
                        return 999999;
                    }
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "CSLogin.GetIndex");
            }



            return 999999;
        }

        /// <summary> get index by ip address</summary>
        /// <param name="ipAddress">Ip Address</param>
        /// <returns>Index</returns>

        public static Int32 GetIndex(String ipAddress)
        {
            //--------------------------
            /// * Find Ip Address.
            //--------------------------
            try
            {
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].IpAddress == ipAddress)
                    {
                        return i;
                    }
                }

                return -1;
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "CSLogin.GetIndex(ipAddress)");
                return -1;
            }

        }


        /// <summary> get index by serial no</summary>
        /// <param name="serialNo">SerialNo</param>
        /// <returns>Index</returns>

        public static Int32 GetSerialNo(String serialNo)
        {
            //--------------------------
            /// * Find Serial No.
            //--------------------------
            try
            {
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].SerialNo == serialNo)
                    {
                        return i;
                    }
                }

                return -1;

            }
            catch (Exception err)
            {
                throw err;

            }

        }

        /// <summary> get table </summary>
        /// <param name="ipAddress">Ip Address</param>
        /// <returns>OnlineStruct</returns>

        public static OnlineStruct GetTable(String ipAddress)
        {
            OnlineStruct result = new OnlineStruct();


            try
            {
                //--------------------------
                /// * Find Ip Address.
                //--------------------------
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].IpAddress == ipAddress)
                    {
                        return Online[i];
                    }
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "CSLogin.GetTable(string ipAddress)");
            }



            return result;
        }

        /// <summary> get table by user</summary>
        /// <param name="user">User</param>
        /// <retuns>OnlineStruct</retuns>

        public static OnlineStruct GetTable(Int32 user)
        {
            OnlineStruct result = new OnlineStruct();
            result.User = 9999;

            try
            {
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].User == user)
                    {
                        return Online[i];
                    }
                    if (Online[i].User == 0)
                    {
                        break;
                    }
                }
            }
            catch (Exception err)
            {
                Bf.Errorlog(err, "CSLogin.GetTable");
            }

            return result;
        }

        /// <summary> update </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <param name="ipAddress">Ip Address</param>
        /// <param name="port">Port</param>
        /// <param name="company">Company</param>
        /// <param name="shop">Shop</param>
        /// <param name="user">User</param>
        /// <param name="requestPort">RequestPort</param>
        /// <param name="terminal">Terminal</param>
        /// <returns>boolean</returns>

        public static Boolean Update(String serialNo, String ipAddress, String port, Int16 company, Int16 shop, Int32 user, String requestPort, int terminal)
        {
            OnlineStruct OnlineMap = new OnlineStruct();

            try
            {
                //--------------------------
                /// * Check For Ip Address
                //--------------------------
                if (ipAddress == "")
                {
                    return false;
                }


                //--------------------
                /// * Update Working
                //--------------------
                for (Int32 i = Online.Count - 1; i >= 0; i--)
                {
                    if (Online[i].IpAddress == ipAddress)
                    {
                        OnlineMap = Online[i];
                        OnlineMap.AccessDate = Bf.SysDate();
                        OnlineMap.AccessTime = Bf.SysTime();
                        OnlineMap.Terminal = terminal;

                        Online[i] = OnlineMap;
                        return true;
                    }
                }


                OnlineMap.KeyNo = 0;
                OnlineMap.SerialNo = serialNo;
                OnlineMap.IpAddress = ipAddress;
                OnlineMap.Port = port;
                OnlineMap.Company = company;
                OnlineMap.Shop = shop;
                OnlineMap.Desk = 0;
                OnlineMap.User = user;
                OnlineMap.LoginDate = Bf.SysDate();
                OnlineMap.LoginTime = Bf.SysTime();
                OnlineMap.AccessDate = Bf.SysDate();
                OnlineMap.AccessTime = Bf.SysTime();
                OnlineMap.RequestPort = requestPort;
                OnlineMap.Terminal = terminal;

                lock (thisLock)
                {
                    Online.Add(OnlineMap);
                }
            }
            catch (Exception err)
            {
                return Bf.Errorlog(err, "CSLogin.Update");
            }


            return true;
        }

        /// <summary> remove </summary>
        /// <param name="serialNo">SerialNo</param>
        /// <returns>boolean</returns>

        public static Boolean Remove(String serialNo)
        {
            try
            {
                //--------------------------
                /// * serialNo null
                //--------------------------
                if (serialNo == "")
                {
                    return false;
                }

                //--------------------
                /// * Remove Working
                //--------------------
                Boolean result = false;
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].SerialNo == serialNo)
                    {
                        lock (thisLock)
                        {
                            Online.Remove(Online[i]);
                        }

                        result = true;
                        break;
                    }
                }

                return result;
            }
            catch (Exception err)
            {
                return Bf.Errorlog(err, "CSLogin.Remove");
            }

        }
        /// <summary> remove </summary>
        /// <param name="ipAddress">IpAddress</param>
        /// <param name="port">RequestPort</param>
        /// <returns>boolean</returns>

        public static Boolean Remove(String ipAddress, String port)
        {
            try
            {
                //--------------------------
                /// * IpAddress null
                //--------------------------
                if (ipAddress == "")
                {
                    return false;
                }

                //--------------------
                /// * Remove Working
                //--------------------
                Boolean result = false;
                for (Int32 i = 0; i < Online.Count; i++)
                {
                    if (Online[i].IpAddress == ipAddress && Online[i].RequestPort == port)
                    {
                        lock (thisLock)
                        {
                            Online.Remove(Online[i]);
                        }

                        result = true;
                        break;
                    }
                }

                return result;
            }
            catch (Exception err)
            {
                return Bf.Errorlog(err, "CSLogin.Remove");
            }

        }

        /// <summary> remove all </summary>
        /// <returns>boolean</returns>

        public static Boolean RemoveAll()
        {
            //--------------------
            /// * Remove All
            //--------------------
            lock (thisLock)
            {
                try
                {
                    Online.Clear();
                    return true;
                }
                catch (Exception err)
                {
                    return Bf.Errorlog(err, "CSLogin.RemoveAll");
                }
            }
        }

        #endregion
    }
}
