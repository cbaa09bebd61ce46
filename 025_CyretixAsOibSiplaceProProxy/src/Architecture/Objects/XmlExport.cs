/*
 * Proxy for the server's XML export service, holding a session to obtain its channel.
 * SaveSiproFile writes a byte array to disk under a .sipro name. The private Convert helpers
 * reduce Identity collections to their OID values, and GetProxy exposes the raw channel.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;

using Cyretix.As.Oib.Common.Proxy.Logging;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;

namespace Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects
{
    /// <summary>
    /// The XmlExport class provides functions to export and to import SiplacePro objects from and to XML-strings.
    /// </summary>
    [Serializable]
    public sealed class XmlExport : IDisposable, IProxy
    {
        /// <summary>
        /// Not serialized, so a deserialized instance has a null session and cannot obtain a
        /// channel.
        /// </summary>
        [NonSerialized]
        private readonly Session _session;
        private readonly string _data;

        public static void SaveSiproFile(string strFilePath, byte[] bytes)
        {
            try
            {
                // The suffix check is case-sensitive, so "plan.SIPRO" becomes "plan.SIPRO.sipro",
                // while "plan" becomes "plan.sipro".
                if (!strFilePath.EndsWith(".sipro"))
                {
                    strFilePath += ".sipro";
                }

                // FileMode.Create replaces an existing file of the same name, so earlier content
                // is lost.
                FileStream fileStream = File.Open(strFilePath, FileMode.Create);
                fileStream.Write(bytes, 0, bytes.Length);
                fileStream.Flush();
                fileStream.Close();
            }
            catch (Exception e)
            {
                // The exception is logged with the adjusted path and then rethrown to the caller.
                Logger.DoLog(Logger.LogLevel.Error, "XmlExport:SaveSiproFile({0}): Got exception: {1}", strFilePath, e);
                throw;
            }
        }

        #region Private methods
        internal Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects.IXmlExport GetChannel()
        {
            return SessionManager.GetChannel<Cyretix.As.Oib.SiplacePro.Contracts.Service.Architecture.Objects.IXmlExport>("IXmlExport", _session);
        }
        #endregion Private methods

        public void Dispose()
        {
        }

        /// <summary>
        /// Keeps the input order, so element i of the result is the OID of identities[i].
        /// </summary>
        private static int[] Convert(Identity[] identities)
        {
            List<int> newList = new List<int>();
            foreach (Identity id in identities)
            {
                newList.Add(id.OID);
            }
            return newList.ToArray();
        }

        private static System.Collections.ArrayList Convert(System.Collections.ArrayList identities)
        {
            ArrayList newList = new ArrayList();
            // foreach casts each element to Identity, so an element of another type throws
            // InvalidCastException.
            foreach (Identity id in identities)
            {
                newList.Add(id.OID);
            }
            return newList;
        }

        object IProxy.GetProxy()
        {
            return GetChannel();
        }
    }
}
