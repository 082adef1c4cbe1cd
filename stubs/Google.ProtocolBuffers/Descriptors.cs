// Stand-in for the descriptors of Google.ProtocolBuffers (protobuf-csharp-port 2.4.1); only what
// ProtoMyRequest.cs and ProtoMyResponse.cs use, plus what the field accessor table reads (each
// message's full name and fields, each field's name and type). The serialized FileDescriptorProto is
// parsed by the served package Google.Protobuf.
using System.Collections.Generic;
using System.Linq;
using Google.Protobuf.Reflection;

namespace Google.ProtocolBuffers.Descriptors
{
    /// <summary>Field types, numbered as in descriptor.proto.</summary>
    public enum FieldType
    {
        Double = 1, Float, Int64, UInt64, Int32, Fixed64, Fixed32, Bool, String, Group, Message, Bytes, UInt32, Enum, SFixed32, SFixed64, SInt32, SInt64
    }

    public sealed class FileDescriptor
    {
        public delegate ExtensionRegistry InternalDescriptorAssigner(FileDescriptor descriptor);

        public IList<MessageDescriptor> MessageTypes { get; private set; }

        /// <summary>
        /// Parses the serialized descriptor, then hands the file to the assigner. The files here
        /// import nothing and declare no extensions, so dependencies and the returned registry are
        /// not used.
        /// </summary>
        public static void InternalBuildGeneratedFileFrom(byte[] descriptorData, FileDescriptor[] dependencies, InternalDescriptorAssigner descriptorAssigner)
        {
            FileDescriptorProto proto = FileDescriptorProto.Parser.ParseFrom(descriptorData);
            FileDescriptor file = new FileDescriptor();
            file.MessageTypes = proto.MessageType.Select(m => new MessageDescriptor(m, proto.Package)).ToList().AsReadOnly();
            descriptorAssigner(file);
        }
    }

    public sealed class MessageDescriptor
    {
        internal MessageDescriptor(DescriptorProto proto, string package)
        {
            FullName = string.IsNullOrEmpty(package) ? proto.Name : package + "." + proto.Name;
            Fields = proto.Field.Select(f => new FieldDescriptor(f)).ToList().AsReadOnly();
        }

        public string FullName { get; private set; }
        public IList<FieldDescriptor> Fields { get; private set; }
    }

    public sealed class FieldDescriptor
    {
        internal FieldDescriptor(FieldDescriptorProto proto)
        {
            Name = proto.Name;
            FieldType = (FieldType)(int)proto.Type;
        }

        public string Name { get; private set; }
        public FieldType FieldType { get; private set; }
    }
}
