using Cyretix.As.Oib.SiplacePro.Proxy.Types;
using Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Attributes;
using Cyretix.As.Oib.SiplacePro.Proxy.Business.Types;
// Make sure you do not rename this namespace
namespace Cyretix.As.Oib.SiplacePro.Proxy
{
    using Architecture.Attributes;
    using Architecture.Objects;
    using Business.Types;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using Types;

    /// <summary>
    /// Globals class.
    /// </summary>
    public static class Globals
    {
        /// <summary>
        /// Degrees to radians factor.
        /// </summary>
        public const double DEGTORAD = Math.PI / 180.0;

        /// <summary>
        /// Radians to degrees factor.
        /// </summary>
        public static readonly double RADTODEG = 180.0 / Math.Acos(-1.0);

        /// <summary>
        /// 360 degrees in radians.
        /// </summary>
        public static readonly double RAD360 = Math.Acos(-1.0) * 2.0;

        /// <summary>
        /// PI.
        /// </summary>
        public static readonly double PI = Math.Acos(-1.0);

        /// <summary>
        /// 2 PI.
        /// </summary>
        public static readonly double PI2 = 2 * Math.Acos(-1.0);

        /// <summary>
        /// Static non server range1 end.
        /// </summary>
        internal static readonly int StaticNonserverRange1End = 39999;

        /// <summary>
        /// System folders range begin.
        /// </summary>
        internal static readonly int SystemFoldersRangeBegin = 40000;

        /// <summary>
        /// System folders range end.
        /// </summary>
        internal static readonly int SystemFoldersRangeEnd = 49999;

        /// <summary>
        /// System objects range1 begin.
        /// </summary>
        internal static readonly int SystemObjectsRange1Begin = 50000;

        /// <summary>
        /// System objects range1 end.
        /// </summary>
        internal static readonly int SystemObjectsRange1End = 59999;

        /// <summary>
        /// Static non server range2 begin.
        /// </summary>
        internal static readonly int StaticNonserverRange2Begin = 60000;

        /// <summary>
        /// Static non server range2 end.
        /// </summary>
        internal static readonly int StaticNonserverRange2End = 89999;

        /// <summary>
        /// System objects range2 begin.
        /// </summary>
        internal static readonly int SystemObjectsRange2Begin = 90000;

        /// <summary>
        /// System objects range2 end.
        /// </summary>
        internal static readonly int SystemObjectsRange2End = 99999;

        /// <summary>
        /// The _list object type names.
        /// </summary>
        private static readonly List<string> _listObjectTypeNames = new List<string>(100);

        /// <summary>
        /// The _list server object types.
        /// </summary>
        private static readonly List<int> _listServerObjectTypes = new List<int>(50);

        /// <summary>
        /// The _dictionary server object types.
        /// </summary>
        private static readonly Dictionary<string, ObjectServerType> _dictServerObjectTypes = new Dictionary<string, ObjectServerType>(50);

        static Globals()
        {
            Initialize();
        }

        /// <summary>
        /// Builds a legal file name.
        /// </summary>
        /// <param name="strOriginalFileName">Name of the STR original file.</param>
        /// <returns>A string.</returns>
        public static string BuildLegalWindowsFileName(string strOriginalFileName)
        {
            string current = strOriginalFileName;

            var illegalChars = System.IO.Path.GetInvalidFileNameChars();
            // Each invalid file name character becomes '_', e.g. "a/b:c" gives "a_b_c" on Windows.
            current = illegalChars.Aggregate(current, (current1, illegalChar) => current1.Replace(illegalChar, '_'));
            illegalChars = System.IO.Path.GetInvalidPathChars();
            // The invalid path characters are a subset of the file name set, so this pass replaces
            // nothing further on Windows.
            current = illegalChars.Aggregate(current, (current1, illegalChar) => current1.Replace(illegalChar, '_'));

            return current;
        }

        /// <summary>
        /// Compare strings based on their alphanumeric content.
        /// </summary>
        /// <param name="str1">The first string.</param>
        /// <param name="str2">The second string.</param>
        /// <returns></returns>
        public static int CompareStringsAlphaNumeric(string str1, string str2)
        {
            // Compare the common part
            int str1Length = str1.Length;
            int str2Length = str2.Length;
            // Only the shared length is walked character by character; a longer tail is handled by
            // the digit loops below.
            int min = str1Length < str2Length ? str1Length : str2Length;
            string num1String = "";
            string num2String = "";
            bool numbers = false;
            var position = 0;
            for (; position < min; ++position)
            {
                // Compare number against number
                if (char.IsDigit(str1[position]) && char.IsDigit(str2[position]))
                {
                    // Digits in step are gathered as one number, so "item12" against "item9"
                    // compares 12 with 9 rather than '1' with '9'.
                    numbers = true;
                    num1String += str1[position];
                    num2String += str2[position];
                    continue;
                }

                // Once a run of digits has started, the first non-digit ends the scan so the
                // numbers are compared instead of the text.
                if (numbers)
                {
                    // Exit since we're already comparing digits
                    break;
                }

                // Make the comparison case insensitive
                if (char.ToUpper(str1[position]) != char.ToUpper(str2[position]))
                {
                    // One of the two is a character i.e either a or b
                    return char.ToUpper(str1[position]).CompareTo(char.ToUpper(str2[position]));
                }
            }

            // Collect the remaining digits of the first string
            for (int k = position; k < str1Length; ++k)
            {
                // Collects digits past the common part, e.g. "a5" against "a123" gives 5 against
                // 123.
                if (char.IsDigit(str1[k]))
                {
                    num1String += str1[k];
                }
                else
                {
                    break;
                }
            }

            // Collect the remaining digits of the second string
            for (int k = position; k < str2Length; ++k)
            {
                if (char.IsDigit(str2[k]))
                {
                    num2String += str2[k];
                }
                else
                {
                    break;
                }
            }

            // Compare the numbers
            double num1 = 0;
            double num2 = 0;
            // Numbers are parsed only if both strings have some; otherwise both stay 0 and the
            // fallback comparison decides.
            if (num1String.Length > 0 && num2String.Length > 0)
            {
                num1 = Convert.ToDouble(num1String);
                num2 = Convert.ToDouble(num2String);
            }

            if (num1 < num2)
            {
                return -1;
            }
            if (num1 > num2)
            {
                return 1;
            }
            // Equal numbers fall back to an ordinal compare of the upper-cased strings, so "A01"
            // and "a1" are ordered by their text.
            if (Math.Abs(num1 - num2) < double.Epsilon)
            {
                // Handle case checking
                return string.CompareOrdinal(str1.ToUpper(), str2.ToUpper());
            }

            // Only reached when a number is NaN, which plain digit runs never produce.
            return -1;
        }

        /// <summary>
        /// Gets the default value of a property. Make sure you already called CacheHelper.CacheAttributes!
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="strProperty">The name of the property.</param>
        /// <returns>The default value.</returns>
        public static object GetDefaultValue(Type type, string strProperty)
        {
            PropertyInfo property = type.GetProperty(strProperty);
            if (property != null)
            {
                // Returns the value of the first DefaultValueAttribute, including inherited ones,
                // or null when there is none.
                return property.GetCustomAttributes(typeof(DefaultValueAttribute), true).Cast<DefaultValueAttribute>().Select(
                    defaultValue => defaultValue.Value).FirstOrDefault();
            }

            // Null also means the type has no public property of that name.
            return null;
        }

        /// <summary>
        /// Return the range value attribute of the property in question.
        /// Make sure you already called CacheHelper.CacheAttributes!
        /// </summary>
        /// <param name="type">The type.</param>
        /// <param name="strProperty">The name of the property.</param>
        /// <returns>The range value attribute.</returns>
        public static RangeValueAttribute GetRangeValueAttribute(Type type, string strProperty)
        {
            RangeValueAttribute rangeValueAttribute = null;
            PropertyInfo property = type.GetProperty(strProperty);
            if (property != null)
            {
                object[] attributes = property.GetCustomAttributes(typeof(RangeValueAttribute), true);
                foreach (Attribute attribute in attributes)
                {
                    rangeValueAttribute = attribute as RangeValueAttribute;
                    // Only the first matching attribute is taken.
                    break;
                }
            }

            return rangeValueAttribute;
        }

        /// <summary>
        /// Gets the type from a type string.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>The type.</returns>
        public static Type GetType(ObjectType objectType)
        {
            string strTypeName = objectType.ToString();

            // Type.GetType with a bare namespace name only searches the calling assembly and
            // mscorlib; null if the enum name has no such class.
            return Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + strTypeName);
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>The type.</returns>
        public static Type GetType(ObjectServerType objectType)
        {
            string strTypeName = objectType.ToString();

            return Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + strTypeName);
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <param name="ft">The folder type.</param>
        /// <returns>The type.</returns>
        public static Type GetType(FolderType ft)
        {
            string strTypeName = ft.ToString();

            return Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + strTypeName);
        }

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <param name="fst">The folder server type.</param>
        /// <returns>The type.</returns>
        public static Type GetType(FolderServerType fst)
        {
            string strTypeName = fst.ToString();

            return Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + strTypeName);
        }

        /// <summary>
        /// Gets the type from a type string.
        /// </summary>
        /// <param name="strObjectName">Name of the STR object.</param>
        /// <returns>The type.</returns>
        public static Type GetType(string strObjectName)
        {
            // Namespaces are tried in order, so a name found in Business.Objects hides the same
            // name in the other two.
            var type = Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Objects." + strObjectName)
                       ?? Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Architecture.Objects." + strObjectName)
                       ?? Type.GetType("Cyretix.As.Oib.SiplacePro.Proxy.Business.Extensions." + strObjectName);

            return type;
        }

        /// <summary>
        /// Is feeder object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>A bool.</returns>
        public static bool IsFeederObjectType(ObjectType objectType)
        {
            switch (objectType)
            {
                case ObjectType.MatrixTrayFeederType:
                case ObjectType.TrayFeederType:
                case ObjectType.TapeFeederType:
                case ObjectType.LinearFeederType:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Is this string a number?
        /// </summary>
        /// <param name="str">The string.</param>
        /// <returns>True if number.</returns>
        public static bool IsNumber(string str)
        {
            // An empty string gives true; char.IsDigit also accepts non-ASCII Unicode digits.
            return str.All(Char.IsDigit);
        }

        /// <summary>
        /// Is Server Object.
        /// </summary>
        /// <param name="ot">The object type.</param>
        /// <returns>True server object, false otherwise.</returns>
        public static bool IsServerObjectType(ObjectType ot)
        {
            // Empty until Initialize has run, so every type reads as non-server before that.
            if (_listServerObjectTypes.Contains((int)ot))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Converts the ID to a feeder type.
        /// </summary>
        /// <param name="reserveObjectType">The Object type.</param>
        /// <returns>The feeder type.</returns>
        public static ObjectType ToFeederObjectType(ObjectType reserveObjectType)
        {
            switch (reserveObjectType)
            {
                case ObjectType.TapeFixedReserveType:
                    return ObjectType.TapeFeederType;
                case ObjectType.LinearReserveType:
                    return ObjectType.LinearFeederType;
                case ObjectType.TrayReserveType:
                    return ObjectType.TrayFeederType;
            }

            // Any other type, MatrixTrayFeederType included, gives ObjectType.Null.
            return ObjectType.Null;
        }

        /// <summary>
        /// Converts from object server type to folder type.
        /// </summary>
        /// <param name="objectServerType">Type of the object server.</param>
        /// <returns>The folder type.</returns>
        public static FolderType ToFolderType(ObjectServerType objectServerType)
        {
            // Folder types are the server types offset by 1000, e.g. 5 becomes 1005;
            // ToObjectServerType undoes this.
            return (FolderType)((int)objectServerType + 1000);
        }

        /// <summary>
        /// Converts from type to folder type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The folder type.</returns>
        public static FolderType ToFolderType(Type type)
        {
            // The list index stands for the enum value, which only holds while the ObjectType
            // values run 0, 1, 2 without gaps.
            int nIndex = _listObjectTypeNames.IndexOf(type.Name);
            if (nIndex >= 0)
            {
                // Folder types are object type indices plus 1000; a list not yet filled by
                // Initialize gives FolderType.Null.
                return (FolderType)(nIndex + 1000);
            }

            return FolderType.Null;
        }

        /// <summary>
        /// To the type of the folder.
        /// </summary>
        /// <param name="className">Name of the class.</param>
        /// <returns>The folder type.</returns>
        public static FolderType ToFolderType(string className)
        {
            int nIndex = _listObjectTypeNames.IndexOf(className);
            if (nIndex >= 0)
            {
                return (FolderType)(nIndex + 1000);
            }

            return FolderType.Null;
        }

        /// <summary>
        /// Converts form folder type to object server type.
        /// </summary>
        /// <param name="folderType">Type of the folder.</param>
        /// <returns>The object server type.</returns>
        public static ObjectServerType ToObjectServerType(FolderType folderType)
        {
            // Reverse of ToFolderType, e.g. 1005 gives 5; no range check is made.
            return (ObjectServerType)((int)folderType - 1000);
        }

        /// <summary>
        /// To the type of the object server.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The server type.</returns>
        public static ObjectServerType ToObjectServerType(Type type)
        {
            // Keys are the enum names, so only the short class name is compared, not its
            // namespace.
            if (_dictServerObjectTypes.ContainsKey(type.Name))
            {
                return _dictServerObjectTypes[type.Name];
            }

            return ObjectServerType.Null;
        }

        /// <summary>
        /// Converts object name to server object type.
        /// </summary>
        /// <param name="objectName">Name of the object.</param>
        /// <returns>The server type.</returns>
        public static ObjectServerType ToObjectServerType(string objectName)
        {
            if (_dictServerObjectTypes.ContainsKey(objectName))
            {
                return _dictServerObjectTypes[objectName];
            }

            return ObjectServerType.Null;
        }

        /// <summary>
        /// Converts the a .net type to an corresponding object type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The object type.</returns>
        public static ObjectType ToObjectType(Type type)
        {
            int nIndex = _listObjectTypeNames.IndexOf(type.Name);
            if (nIndex >= 0)
            {
                // Valid only while ObjectType values match their position in the list Initialize
                // builds.
                return (ObjectType)nIndex;
            }

            return ObjectType.Null;
        }

        /// <summary>
        /// Converts the object type to string.
        /// </summary>
        /// <param name="objectServerType">Type of the object server.</param>
        /// <returns>The string.</returns>
        public static string ToObjectTypeName(ObjectServerType objectServerType)
        {
            return objectServerType.ToString();
        }

        /// <summary>
        /// Converts a FolderType to a ObjectTypeName.
        /// </summary>
        /// <param name="folderType">The folder type.</param>
        /// <returns>The string.</returns>
        public static string ToObjectTypeName(FolderType folderType)
        {
            return folderType.ToString();
        }

        /// <summary>
        /// Converts to privilege.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>Privilege type.</returns>
        public static PrivilegeType ToPrivilegeType(ObjectType objectType)
        {
            switch (objectType)
            {
                case ObjectType.ComponentShape:
                    return PrivilegeType.Packageform;
                case ObjectType.Component:
                    return PrivilegeType.Component;
                case ObjectType.FiducialType:
                    return PrivilegeType.Fiducial;
                case ObjectType.PlacementList:
                    return PrivilegeType.Placementlist;
                case ObjectType.Board:
                    return PrivilegeType.Board;
                case ObjectType.Table:
                    return PrivilegeType.Table;
                case ObjectType.Setup:
                    return PrivilegeType.Setup;
                case ObjectType.Recipe:
                    return PrivilegeType.Recipe;
                case ObjectType.Job:
                    return PrivilegeType.Job;
                case ObjectType.TrayReserveType:
                    return PrivilegeType.Wafflepacktray;
                case ObjectType.Station:
                    return PrivilegeType.Station;
                case ObjectType.Line:
                    return PrivilegeType.Line;
                case ObjectType.Folder:
                    return PrivilegeType.Folder;
                case ObjectType.NozzleType:
                    return PrivilegeType.Nozzletypes;
                case ObjectType.ComponentPackage:
                    return PrivilegeType.Componentpackages;
                case ObjectType.Inventory:
                    return PrivilegeType.Inventory;
                case ObjectType.ProductionSchedule:
                    return PrivilegeType.Productionschedules;
                case ObjectType.OptRestrictions:
                    return PrivilegeType.Optimizerrestrictions;
                case ObjectType.ClusterJob:
                    // Cluster jobs share the job privilege.
                    return PrivilegeType.Job;
                default:
                    return PrivilegeType.Undefined;
            }
        }

        /// <summary>
        /// Converts the object type to reserve object type.
        /// </summary>
        /// <param name="feederObjectType">Type of the feeder object.</param>
        /// <returns>The reserve object type.</returns>
        public static ObjectType ToReserveObjectType(ObjectType feederObjectType)
        {
            switch (feederObjectType)
            {
                case ObjectType.TapeFeederType:
                    return ObjectType.TapeFixedReserveType;
                case ObjectType.LinearFeederType:
                    return ObjectType.LinearReserveType;
                case ObjectType.TrayFeederType:
                    return ObjectType.TrayReserveType;
                case ObjectType.MatrixTrayFeederType:
                    // Matrix tray and tray feeders share one reserve type, so ToFeederObjectType
                    // cannot give MatrixTrayFeederType back.
                    return ObjectType.TrayReserveType;
            }

            return ObjectType.Null;
        }

        /// <summary>
        /// Converts ObjectServerType to string.
        /// </summary>
        /// <param name="ost">The type.</param>
        /// <returns>The string.</returns>
        public static string ToString(ObjectServerType ost)
        {
            // Indexes the ObjectType name list with a server type value, so both enums must share
            // numbering; out of range throws ArgumentOutOfRangeException.
            return _listObjectTypeNames[(int)ost];
        }

        /// <summary>
        /// Converts ObjectType to string.
        /// </summary>
        /// <param name="st">The type.</param>
        /// <returns>The string.</returns>
        public static string ToString(ObjectType st)
        {
            return _listObjectTypeNames[(int)st];
        }

        /// <summary>
        /// Converts FolderType to string.
        /// </summary>
        /// <param name="ft">The type.</param>
        /// <returns>The string.</returns>
        public static string ToString(FolderType ft)
        {
            // Folder types are offset by 1000, e.g. 1003 reads the name at index 3; values below
            // 1000 throw.
            return _listObjectTypeNames[(int)ft - 1000];
        }

        /// <summary>
        /// Converts FolderServerType to string.
        /// </summary>
        /// <param name="ft">The type.</param>
        /// <returns>The string.</returns>
        public static string ToString(FolderServerType ft)
        {
            return _listObjectTypeNames[(int)ft - 1000];
        }

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <param name="oid">The object id.</param>
        /// <param name="obj">The object (has to be set if oid.</param>
        /// <returns>Type of the object.</returns>
        internal static TypeOfObject GetTypeOfObject(int oid, object obj = null)
        {
            // Negative OIDs belong to objects not yet committed.
            if (oid < 0)
            {
                return TypeOfObject.UncommittedObject;
            }

            // Static Server
            if (oid > 0 && oid < 811)
            {
                return TypeOfObject.StaticServerObject;
            }

            // Static non-server
            if (oid > 811 && oid <= StaticNonserverRange1End ||
                (oid >= StaticNonserverRange2Begin && oid <= StaticNonserverRange2End))
            {
                return TypeOfObject.StaticNonserverObject;
            }

            // System Folder :
            if (oid >= SystemFoldersRangeBegin && oid <= SystemFoldersRangeEnd)
            {
                return TypeOfObject.SystemFolder;
            }

            // System Object dynamic server and non-server
            if ((oid >= SystemObjectsRange1Begin && oid <= SystemObjectsRange1End) ||
                (oid >= SystemObjectsRange2Begin && oid <= SystemObjectsRange2End))
            {
                return TypeOfObject.SystemObjectServerOrNonserver;
            }

            // Zero and every OID of 100000 or above land here.
            return TypeOfObject.ServerOrNonserverObject;
        }

        /// <summary>
        /// Initializes the class.
        /// </summary>
        internal static void Initialize()
        {
            // Names are appended without clearing first, so a second call doubles the list;
            // indices stay right only for the first copy.
            foreach (ObjectType objectType in Enum.GetValues(typeof(ObjectType)))
            {
                _listObjectTypeNames.Add(objectType.ToString());
            }

            // The server list and dictionary skip duplicates, so repeating this part is harmless.
            _listServerObjectTypes.Clear();
            foreach (ObjectServerType objectType in Enum.GetValues(typeof(ObjectServerType)))
            {
                // All and Null are markers rather than real server types, so they are left out.
                if (objectType == ObjectServerType.All || objectType == ObjectServerType.Null)
                {
                    continue;
                }

                // Enum members that share a value are added only once.
                if (!_listServerObjectTypes.Contains((int)objectType))
                {
                    _listServerObjectTypes.Add((int)objectType);
                }

                if (!_dictServerObjectTypes.ContainsKey(objectType.ToString()))
                {
                    _dictServerObjectTypes.Add(objectType.ToString(), objectType);
                }
            }
        }

        /// <summary>
        /// Defines who the object is identified.
        /// </summary>
        internal enum TypeOfObject
        {
            /// <summary>
            /// The server or non server object.
            /// </summary>
            ServerOrNonserverObject,

            /// <summary>
            /// The static server object.
            /// </summary>
            StaticServerObject,

            /// <summary>
            /// The system object server or non server.
            /// </summary>
            SystemObjectServerOrNonserver,

            /// <summary>
            /// The static non server object.
            /// </summary>
            StaticNonserverObject,

            /// <summary>
            /// The system folder.
            /// </summary>
            SystemFolder,

            /// <summary>
            /// The uncommitted object.
            /// </summary>
            UncommittedObject
        }
    }
}
