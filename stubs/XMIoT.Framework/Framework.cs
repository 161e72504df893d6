// Stand-in for the stream host's framework (XMIoT.Framework): only the members the agents call.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using XMIoT.Framework.Settings.Enums;

namespace XMIoT.Framework
{
    public class Attribute
    {
        public Attribute(string name, Types type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public Types Type { get; }

        public override bool Equals(object obj) => obj is Attribute other && other.Name == Name && other.Type == Type;
        public override int GetHashCode() => HashCode.Combine(Name, Type);
        public override string ToString() => $"{Name}:{Type}";
    }

    public class Configuration
    {
        public IDictionary<string, string> Parameters { get; set; } = new Dictionary<string, string>();

        public string this[string key] => Parameters != null && Parameters.TryGetValue(key, out var value) ? value : null;
    }

    public interface IAgent
    {
        long UniqueId { get; set; }
        event EventHandler<OnPublishArgs> OnPublish;
        event EventHandler<OnDecryptRequestArgs> OnDecryptRequest;
        void Create(Configuration configuration);
        void Start();
        void Destroy();
        string GetConfigurationTemplate(string template, IDictionary<string, string> parameters);
        IEnumerable<Attribute> GetOutputAttributes(string endpoint, IDictionary<string, string> parameters);
        string[] Validate(IDictionary<string, string> parameters);
    }

    public interface IReceivingAgent
    {
        void Receive(string endpointName, JArray events);
    }

    public interface IPollingAgent
    {
        void Poll();
    }

    public interface IPublishesError
    {
        event EventHandler<OnErrorArgs> OnPublishError;
    }

    public interface IUsesVariable
    {
        event EventHandler<OnVariableRequestArgs> OnVariableRequest;
    }

    public class OnPublishArgs : EventArgs
    {
        public OnPublishArgs(JArray values, string endpoint = null)
        {
            Values = values;
            Endpoint = endpoint;
        }

        public JArray Values { get; }
        public string Endpoint { get; }
    }

    public class OnErrorArgs : EventArgs
    {
        public OnErrorArgs(long uniqueId, DateTime timestamp, string source, string error, string detailedError = null, JArray values = null)
        {
            UniqueId = uniqueId;
            Timestamp = timestamp;
            Source = source;
            Error = error;
            DetailedError = detailedError;
            Data = values?.ToString();
        }

        public long UniqueId { get; }
        public DateTime Timestamp { get; }
        public string Source { get; }
        public string Error { get; }
        public string DetailedError { get; }
        public string Data { get; }
    }

    public class OnRequestParentOutputAttributesArgs : EventArgs
    {
        public OnRequestParentOutputAttributesArgs(long uniqueId, string endpoint)
        {
            UniqueId = uniqueId;
            Endpoint = endpoint;
        }

        public long UniqueId { get; }
        public string Endpoint { get; }
        public IEnumerable<Attribute> ParentOutputs { get; set; }
    }

    public class OnVariableRequestArgs : EventArgs
    {
        public OnVariableRequestArgs(string variableName)
        {
            VariableName = variableName;
        }

        public string VariableName { get; }
        public string Value { get; set; }
    }

    public class OnDecryptRequestArgs : EventArgs
    {
        public OnDecryptRequestArgs(string value)
        {
            Value = value;
        }

        public string Value { get; }
        public string DecryptedValue { get; set; }
    }
}

namespace XMIoT.Framework.Settings.Enums
{
    public enum Types
    {
        String,
        Long,
        Int,
        Double,
        Boolean,
        DateTime
    }
}

namespace XMIoT.Framework.Helpers
{
    using XMIoT.Framework.Settings.Enums;

    public static class TypeExtensions
    {
        public static Types GetIoTType(this Type type)
        {
            switch (Type.GetTypeCode(Nullable.GetUnderlyingType(type) ?? type))
            {
                case TypeCode.Int64: case TypeCode.UInt32: case TypeCode.UInt64: return Types.Long;
                case TypeCode.Int32: case TypeCode.Int16: case TypeCode.UInt16: case TypeCode.Byte: case TypeCode.SByte: return Types.Int;
                case TypeCode.Double: case TypeCode.Single: case TypeCode.Decimal: return Types.Double;
                case TypeCode.Boolean: return Types.Boolean;
                case TypeCode.DateTime: return Types.DateTime;
                default: return Types.String;
            }
        }
    }
}
