/*
 * Creates an instance of the type named by classType with the given constructor arguments, and
 * logs the error and returns default(T) when anything fails.
 */
using System;
using ZALVIRIO.SCADA.Common.Log;
using ZALVIRIO.SCADA.Common.Helper;
using System.Reflection;

namespace ZALVIRIO.SCADA.Helper
{
    /// <summary>
    /// 
    /// </summary>
    public class ReflexHelper
    {
        /// <summary>
        /// 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="classType"></param>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static T GetInstance<T>(string classType, object[] parameters)
        {
            T o = default(T);

            try
            {
                T created = CreateInstanceHelper.CreateInstance<T>(classType);

                Type _type = created.GetType();
                // The object from CreateInstanceHelper only supplies its runtime type. A second
                // instance is then built from that type's assembly with the parameters, matching
                // the type name case-insensitively.
                o = (T)_type.Assembly.CreateInstance(_type.ToString(), true, BindingFlags.Default
                    , null, parameters, null, null);

            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            return o;
        }

    }
}
