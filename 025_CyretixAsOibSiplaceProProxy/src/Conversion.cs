using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Interfaces;
using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects;
namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using Architecture.BaseClasses;
    using Architecture.Interfaces;
    using Architecture.Objects;
    using Cyretix.As.Oib.Common.Proxy.Logging;
    using Types;

    /// <summary>
    /// Various functions for conversion between types.
    /// </summary>
    public class Conversion
    {
        /// <summary>
        /// Number format used to parse values with a decimal point.
        /// </summary>
        private static readonly NumberFormatInfo _numberFormatEnglish = new CultureInfo("en-US", false).NumberFormat;

        /// <summary>
        /// Converts an RGB value of C++ BBGGRR to the Color class.
        /// </summary>
        /// <param name="nRgb">The RGB color.</param>
        /// <returns></returns>
        public static Color ToColor([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0#", Justification = "Type does not matter here")] int nRgb)
        {
            // ColorTranslator.FromOle reads the low byte as red, the next as green and the third
            // as blue, so 0x0000FF gives pure red; the top byte is ignored and alpha is always
            // 255.
            return ColorTranslator.FromOle(nRgb);
        }

        /// <summary>
        /// Converts an RGB value of C++ BBGGRR to the Color class.
        /// </summary>
        /// <param name="nRgb">The RGB color.</param>
        /// <returns></returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference", MessageId = "0#", Justification = "We need the unsigned int and not a string")]
        public static Color ToColor([System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "0#", Justification = "Type does not matter here")] uint nRgb)
        {
            // The unchecked cast keeps the bit pattern, so values above int.MaxValue still map to
            // the same BBGGRR colour.
            return ColorTranslator.FromOle((int)nRgb);
        }

        /// <summary>
        /// Converts a color class RGB value to int.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns></returns>
        public static int ToRGB(Color color)
        {
            // The result is BBGGRR with alpha dropped, so red comes back as 0x0000FF and a round
            // trip through ToColor loses transparency.
            return ColorTranslator.ToOle(color);
        }

        /// <summary>
        /// Converts 3 RGB values to a .NET color.
        /// </summary>
        /// <param name="r">The 0-255 red value.</param>
        /// <param name="g">The 0-255 green value.</param>
        /// <param name="b">The 0-255 blue value.</param>
        /// <returns></returns>
        public static Color FromRgb(int r, int g, int b)
        {
            // Each component must be 0 to 255 or Color.FromArgb throws
            // ArgumentOutOfRangeException.
            return Color.FromArgb(r, g, b);
        }

        /// <summary>
        /// Converts a string in invariant converts into double. Both cultures (comma and
        /// point) are being parsed automatically.
        /// </summary>
        /// <param name="strValue">Value in invariant language.</param>
        /// <returns>Double value.</returns>
        public static double ToDoubleSafe(string strValue)
        {
            // Cast to object so the check is a plain reference comparison.
            if ((object)strValue == null)
            {
                throw new System.ArgumentNullException("strValue");
            }

            // Here we deal with all issues of culture style.
            if (strValue.IndexOf('.') >= 0)
            {
                // A point in the text forces en-US parsing, so "1.5" gives 1.5 on any machine
                // culture; with this format a comma counts as a group separator, so "1,234.5"
                // gives 1234.5.
                return Convert.ToDouble(strValue, _numberFormatEnglish);
            }

            // Without a point the current culture decides, so "1,5" gives 1.5 on a comma culture
            // but 15 on en-US.
            return Convert.ToDouble(strValue);
        }

        #region Datacontract
        /// <summary>
        /// Each enum value is sent as its underlying integer; order and duplicates are kept, and a
        /// null array throws.
        /// </summary>
        internal static int[] ToDataContract(ObjectType[] inputTypes)
        {
            var outputtypes = new List<int>(inputTypes.Length);
            foreach (var type in inputTypes)
            {
                outputtypes.Add((int)type);
            }

            return outputtypes.ToArray();
        }

        /// <summary>
        /// Same mapping as ToDataContract but returns the list itself for callers that want a List.
        /// </summary>
        internal static List<int> ToDataContractList(ObjectType[] inputTypes)
        {
            var outputtypes = new List<int>(inputTypes.Length);
            foreach (var type in inputTypes)
            {
                outputtypes.Add((int)type);
            }

            return outputtypes;
        }

        internal static int[] ToDataContract(FolderType[] inputTypes)
        {
            var outputtypes = new List<int>(inputTypes.Length);
            foreach (var type in inputTypes)
            {
                outputtypes.Add((int)type);
            }

            return outputtypes.ToArray();
        }

        /// <summary>
        /// OIDs the session cannot resolve are dropped without notice, so the result can hold fewer
        /// entries than the input.
        /// </summary>
        internal static Dictionary<Identity, double> ToProxy(Dictionary<int, double> inputDict, Session session)
        {
            var outputDict = new Dictionary<Identity, double>(inputDict.Count);

            foreach (KeyValuePair<int, double> kvp in inputDict)
            {
                Identity identity = session.GetIdentity(kvp.Key);
                if (identity != null)
                {
                    outputDict.Add(identity, kvp.Value);
                }
            }

            return outputDict;
        }

        /// <summary>
        /// Each input value pairs the number to keep (Key) with the object type of the OID (Value).
        /// </summary>
        internal static Dictionary<IObject, double> ToProxyDict(Dictionary<int, KeyValuePair<double, int>> inputDict, Session session)
        {
            var outputDict = new Dictionary<IObject, double>(inputDict.Count);

            foreach (var item in inputDict)
            {
                IObject entry;
                // Vision sub-objects are looked up through the vision data manager instead of the
                // session identities.
                if (item.Value.Value == (int)ObjectType.VisionSubObject)
                {
                    entry = session.VisionDataManager.InternalFindSubObject(item.Key);
                    if (entry == null)
                    {
                        // On a miss the object is loaded into the cache and then looked up again.
                        session.ObjectCache.GetObject(item.Key, true); // Pre-load object
                        entry = session.VisionDataManager.InternalFindSubObject(item.Key);
                    }
                }
                else
                {
                    entry = session.GetIdentity(item.Key);
                }

                if (entry == null)
                {
                    // Unresolved entries are logged and left out; the result can be smaller than
                    // the input.
                    Logger.DoLog(Logger.LogLevel.Error, "Did not find object {0} with OID {1}", (ObjectType)item.Value.Value, item.Key);
                }
                else
                {
                    // Two OIDs that resolve to the same object make Add throw ArgumentException.
                    outputDict.Add(entry, item.Value.Key);
                }
            }

            return outputDict;
        }

        internal static int[] ToDataContract(ObjectBase[] identitiesOrObjects)
        {
            var outputtypes = new List<int>(identitiesOrObjects.Length);
            foreach (var objectBase in identitiesOrObjects)
            {
                outputtypes.Add(objectBase.OID);
            }

            return outputtypes.ToArray();
        }

        internal static int[] ToDataContract(IObject[] identitiesOrObjects)
        {
            var outputtypes = new List<int>(identitiesOrObjects.Length);
            foreach (var objectBase in identitiesOrObjects)
            {
                outputtypes.Add(objectBase.OID);
            }

            return outputtypes.ToArray();
        }

        /// <summary>
        /// Maps OID to object type; a duplicate OID in the input makes Add throw ArgumentException.
        /// </summary>
        internal static Dictionary<int, int> ToDataContractDict(IObject[] identitiesOrObjects)
        {
            var outputtypes = new Dictionary<int, int>(identitiesOrObjects.Length);
            foreach (var objectBase in identitiesOrObjects)
            {
                outputtypes.Add(objectBase.OID, (int)objectBase.ObjectType);
            }

            return outputtypes;
        }

        internal static Dictionary<int, int> ToDataContractDict(List<IObject> identitiesOrObjects)
        {
            return ToDataContractDict(identitiesOrObjects.ToArray());
        }
        #endregion
    }
}
