// Stand-in for the OPC UA core types (Opc.Ua.Core of OPCFoundation.NetStandard.Opc.Ua): values,
// status codes, node ids and user identities, with only the members this project calls.
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

namespace Opc.Ua
{
    public enum BuiltInType
    {
        Null = 0, Boolean = 1, SByte = 2, Byte = 3, Int16 = 4, UInt16 = 5, Int32 = 6, UInt32 = 7, Int64 = 8, UInt64 = 9,
        Float = 10, Double = 11, String = 12, DateTime = 13, Guid = 14, ByteString = 15, XmlElement = 16, NodeId = 17,
        ExpandedNodeId = 18, StatusCode = 19, QualifiedName = 20, LocalizedText = 21, ExtensionObject = 22, DataValue = 23,
        Variant = 24, DiagnosticInfo = 25, Number = 26, Integer = 27, UInteger = 28, Enumeration = 29
    }

    public enum MessageSecurityMode { Invalid = 0, None = 1, Sign = 2, SignAndEncrypt = 3 }

    public static class StatusCodes
    {
        public const uint Good = 0x00000000;
        public const uint Uncertain = 0x40000000;
        public const uint Bad = 0x80000000;
        public const uint BadCommunicationError = 0x80050000;
        public const uint BadUserAccessDenied = 0x801F0000;
        public const uint BadNodeIdUnknown = 0x80340000;
        public const uint BadAttributeIdInvalid = 0x80350000;
        public const uint BadNotWritable = 0x803B0000;
        public const uint BadTypeMismatch = 0x80740000;
        public const uint BadMethodInvalid = 0x80750000;
        public const uint BadNotConnected = 0x808A0000;

        internal static readonly Dictionary<uint, string> Names = new Dictionary<uint, string>
        {
            { Good, "Good" }, { Uncertain, "Uncertain" }, { Bad, "Bad" }, { BadCommunicationError, "BadCommunicationError" },
            { BadUserAccessDenied, "BadUserAccessDenied" }, { BadNodeIdUnknown, "BadNodeIdUnknown" },
            { BadAttributeIdInvalid, "BadAttributeIdInvalid" }, { BadNotWritable, "BadNotWritable" },
            { BadTypeMismatch, "BadTypeMismatch" }, { BadMethodInvalid, "BadMethodInvalid" }, { BadNotConnected, "BadNotConnected" }
        };
    }

    public struct StatusCode
    {
        public StatusCode(uint code) { Code = code; }
        public uint Code { get; set; }
        public static implicit operator StatusCode(uint code) => new StatusCode(code);
        public static implicit operator uint(StatusCode code) => code.Code;
        public static bool IsGood(StatusCode code) => (code.Code & 0xC0000000) == 0;
        public static bool IsBad(StatusCode code) => (code.Code & 0x80000000) != 0;
        public static bool IsUncertain(StatusCode code) => (code.Code & 0xC0000000) == 0x40000000;

        /// <summary>The symbolic name of the code (sub-code and severity), else its hex value.</summary>
        public override string ToString()
        {
            return StatusCodes.Names.TryGetValue(Code & 0xFFFF0000, out var name) ? name : $"0x{Code:X8}";
        }
    }

    public class ServiceResult
    {
        public static readonly ServiceResult Good = new ServiceResult(StatusCodes.Good);
        public ServiceResult(StatusCode code) { StatusCode = code; }
        public StatusCode StatusCode { get; }
        public static bool IsGood(ServiceResult result) => result == null || StatusCode.IsGood(result.StatusCode);
        public static bool IsBad(ServiceResult result) => result != null && StatusCode.IsBad(result.StatusCode);
    }

    public class ServiceResultException : Exception
    {
        public ServiceResultException(uint statusCode, string message = null)
            : base(message ?? new StatusCode(statusCode).ToString()) { StatusCode = statusCode; }
        public uint StatusCode { get; }
    }

    /// <summary>
    /// A node id in its text form ("ns=2;s=Line1.Temp", or any name); two ids are equal when their
    /// text is.
    /// </summary>
    public class NodeId : IEquatable<NodeId>
    {
        public NodeId(string text) { Identifier = text ?? string.Empty; }
        public string Identifier { get; }
        public bool Equals(NodeId other) => other != null && other.Identifier == Identifier;
        public override bool Equals(object obj) => Equals(obj as NodeId);
        public override int GetHashCode() => Identifier.GetHashCode();
        public override string ToString() => Identifier;
        public static implicit operator NodeId(string text) => new NodeId(text);
    }

    public static class Attributes
    {
        public const uint NodeId = 1;
        public const uint BrowseName = 3;
        public const uint DisplayName = 4;
        public const uint Value = 13;
        public const uint DataType = 14;
        public const uint ValueRank = 15;
        public const uint AccessLevel = 17;
    }

    public static class AccessLevels
    {
        public const byte None = 0;
        public const byte CurrentRead = 1;
        public const byte CurrentWrite = 2;
        public const byte CurrentReadOrWrite = 3;
    }

    public static class ValueRanks
    {
        public const int Scalar = -1;
        public const int OneDimension = 1;
        public const int TwoDimensions = 2;
    }

    public struct TypeInfo
    {
        public TypeInfo(BuiltInType builtInType, int valueRank) { BuiltInType = builtInType; ValueRank = valueRank; }
        public BuiltInType BuiltInType { get; }
        public int ValueRank { get; }

        /// <summary>The built-in type and rank of a CLR value (arrays by their element type).</summary>
        public static TypeInfo Construct(object value)
        {
            if (value == null)
                return new TypeInfo(BuiltInType.Null, ValueRanks.Scalar);
            var type = value.GetType();
            int rank = ValueRanks.Scalar;
            if (type.IsArray && type != typeof(byte[]))
            {
                rank = type.GetArrayRank();
                type = type.GetElementType();
            }
            return new TypeInfo(GetBuiltInType(type), rank);
        }

        public static BuiltInType GetBuiltInType(Type type)
        {
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return BuiltInType.Boolean;
                case TypeCode.SByte: return BuiltInType.SByte;
                case TypeCode.Byte: return BuiltInType.Byte;
                case TypeCode.Int16: return BuiltInType.Int16;
                case TypeCode.UInt16: return BuiltInType.UInt16;
                case TypeCode.Int32: return BuiltInType.Int32;
                case TypeCode.UInt32: return BuiltInType.UInt32;
                case TypeCode.Int64: return BuiltInType.Int64;
                case TypeCode.UInt64: return BuiltInType.UInt64;
                case TypeCode.Single: return BuiltInType.Float;
                case TypeCode.Double: return BuiltInType.Double;
                case TypeCode.String: return BuiltInType.String;
                case TypeCode.DateTime: return BuiltInType.DateTime;
            }
            if (type == typeof(byte[])) return BuiltInType.ByteString;
            if (type == typeof(Guid)) return BuiltInType.Guid;
            return BuiltInType.Variant;
        }
    }

    public struct Variant
    {
        public Variant(object value) { Value = value; TypeInfo = TypeInfo.Construct(value); }
        public object Value { get; }
        public TypeInfo TypeInfo { get; }
    }

    public class DataValue
    {
        public DataValue() { }
        public DataValue(Variant value) { WrappedValue = value; }
        public DataValue(Variant value, StatusCode statusCode, DateTime sourceTimestamp, DateTime serverTimestamp)
        {
            WrappedValue = value;
            StatusCode = statusCode;
            SourceTimestamp = sourceTimestamp;
            ServerTimestamp = serverTimestamp;
        }
        public Variant WrappedValue { get; set; }
        public object Value { get => WrappedValue.Value; set => WrappedValue = new Variant(value); }
        public StatusCode StatusCode { get; set; }
        public DateTime SourceTimestamp { get; set; }
        public DateTime ServerTimestamp { get; set; }
    }

    /// <summary>A data change delivered to a monitored item.</summary>
    public class MonitoredItemNotification
    {
        public uint ClientHandle { get; set; }
        public DataValue Value { get; set; }
    }

    public enum UserTokenType { Anonymous = 0, UserName = 1, Certificate = 2 }

    public class AnonymousIdentityToken
    {
    }

    public interface IUserIdentity
    {
        UserTokenType TokenType { get; }
        string DisplayName { get; }
    }

    public class UserIdentity : IUserIdentity
    {
        public UserIdentity(AnonymousIdentityToken token) { TokenType = UserTokenType.Anonymous; DisplayName = "Anonymous"; }
        public UserIdentity(string username, string password)
        {
            TokenType = UserTokenType.UserName;
            DisplayName = username;
            Password = password;
        }
        public UserIdentity(X509Certificate2 certificate)
        {
            TokenType = UserTokenType.Certificate;
            Certificate = certificate;
            DisplayName = certificate?.Subject;
        }
        public UserTokenType TokenType { get; }
        public string DisplayName { get; }
        public string Password { get; }
        public X509Certificate2 Certificate { get; }
    }

    /// <summary>The system context handed to node callbacks.</summary>
    public interface ISystemContext
    {
        IUserIdentity UserIdentity { get; }
    }

    internal class SystemContext : ISystemContext
    {
        public SystemContext(IUserIdentity identity) { UserIdentity = identity; }
        public IUserIdentity UserIdentity { get; }
    }
}
