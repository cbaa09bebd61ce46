using System;
using System.Collections;
using System.Runtime.InteropServices;
using ZALVIRIO.SCADA.IO.CNC.CNC840DA.OpcRcw.Comn;

namespace ZALVIRIO.SCADA.IO.CNC.CNC840DA.Da
{
    public class ServerEnum
    {
		/// <summary>
		/// CLSID of the server-list object that CreateInstance builds on localhost, cast to
		/// IOPCServerList2.
		/// </summary>
		private static readonly Guid CLSID = new Guid("13486D51-4821-11D2-A494-3CB306C10000");
        /// <summary>
        /// Creates an array of local AE servers
        /// </summary>
        /// <returns></returns>
        public static string[] GetLocalAeServers()
        {
            IOPCServerList2 serverList = null;                          // ESSENTIAL

            // server categories
            Guid AeCategory = new Guid("58E13251-AC87-11d1-84D5-00608CB8A7E9");

            // Instantiate server enumerator and create server GUID list

            serverList = (IOPCServerList2)Helper.CreateInstance(CLSID, "localhost", null);
            try
            {
                IOPCEnumGUID iEnum;
                ArrayList list = new ArrayList();
                string[] textArray1 = null;

                // get AE servers
                serverList.EnumClassesOfCategories(1, new Guid[] { AeCategory }, 0, null, out iEnum);
                Guid[] clsIds = ReadClasses(iEnum);
                iEnum = null;

                // acxtual server count
                textArray1 = new string[clsIds.Length];

                // read each server
                int count = 0;
                // The array is sized to every CLSID, but a class whose GetClassDetails throws is
                // skipped without advancing count. Failures therefore leave nulls at the end: with
                // three classes and the second failing, the result is [url1, url3, null].
                foreach (Guid id in clsIds)
                {
                    Guid id2 = id;
                    try
                    {
                        string localserver, serverName, clsidserver;
                        serverList.GetClassDetails(
                            ref id2,
                            out localserver,
                            out serverName,
                            out clsidserver);
                        string url = "opcae://localhost" + "/" + localserver;

                        // create server node
                        textArray1[count] = url;
                        count ++;
                    }
                    catch (Exception) { continue; }
                }
                Helper.ReleaseObject(serverList);
                serverList = null;
                return textArray1;


            } // end try
            finally
            {
                // Releases the server list when enumeration throws before the release above.
                Helper.ReleaseObject(serverList);
                serverList = null;

            }
        }


        private static Guid[] ReadClasses(IOPCEnumGUID enumerator)
        {
            ArrayList classes = new ArrayList();
            int count = 0;
            Guid[] guidArray = new Guid[10];
            int guidSize = Marshal.SizeOf(typeof(Guid));
            // One reusable buffer of ten 16-byte GUIDs in COM task memory receives every batch
            // from Next.
            IntPtr ptr = Marshal.AllocCoTaskMem(guidSize * guidArray.Length);
            do
            {
                try
                {
                    // Batches repeat until Next reports zero items or throws: 23 classes arrive as
                    // 10, 10, 3, then 0. Because the catch only breaks, the buffer is still freed.
                    enumerator.Next(guidArray.Length, ptr, out count);
                    for (int i = 0; i < count; i++)
                    {
                        // Reads the i-th GUID at offset i times the GUID size in the unmanaged
                        // buffer.
                        guidArray[i] = (Guid)Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + i * guidSize), typeof(Guid));
                        classes.Add(guidArray[i]);
                    }
                }
                catch
                {
                    break;
                }
            }
            while (count > 0);
            Marshal.FreeCoTaskMem(ptr);
            return (Guid[])classes.ToArray(typeof(Guid));
        }
    }
}
