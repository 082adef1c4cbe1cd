// Stand-in for the field accessor table of Google.ProtocolBuffers (protobuf-csharp-port 2.4.1);
// only the constructor that ProtoMyRequest.cs and ProtoMyResponse.cs call. It binds each field of
// the descriptor, in order, to the property of that name on the message class and on its builder,
// and throws when either lacks it or its type does not fit the field's type. Nothing reads fields
// through the table, so it keeps no accessors.
using System;
using System.Collections.Generic;
using System.Reflection;
using Google.ProtocolBuffers.Descriptors;

namespace Google.ProtocolBuffers.FieldAccess
{
    public sealed class FieldAccessorTable<TMessage, TBuilder>
    {
        private static readonly Dictionary<FieldType, Type> clrTypes = new Dictionary<FieldType, Type>
        {
            { FieldType.Double, typeof(double) }, { FieldType.Float, typeof(float) },
            { FieldType.Int64, typeof(long) }, { FieldType.SInt64, typeof(long) }, { FieldType.SFixed64, typeof(long) },
            { FieldType.UInt64, typeof(ulong) }, { FieldType.Fixed64, typeof(ulong) },
            { FieldType.Int32, typeof(int) }, { FieldType.SInt32, typeof(int) }, { FieldType.SFixed32, typeof(int) },
            { FieldType.UInt32, typeof(uint) }, { FieldType.Fixed32, typeof(uint) },
            { FieldType.Bool, typeof(bool) }, { FieldType.String, typeof(string) },
        };

        public FieldAccessorTable(MessageDescriptor descriptor, string[] propertyNames)
        {
            if (propertyNames.Length != descriptor.Fields.Count)
                throw new ArgumentException(descriptor.FullName + " has " + descriptor.Fields.Count + " fields, " + propertyNames.Length + " names given");
            for (int i = 0; i < propertyNames.Length; i++)
            {
                FieldDescriptor field = descriptor.Fields[i];
                Type type;
                if (!clrTypes.TryGetValue(field.FieldType, out type))
                    throw new NotSupportedException(descriptor.FullName + "." + field.Name + ": field type " + field.FieldType);
                Bind(typeof(TMessage), propertyNames[i], type, field);
                Bind(typeof(TBuilder), propertyNames[i], type, field);
            }
        }

        private static void Bind(Type owner, string name, Type type, FieldDescriptor field)
        {
            PropertyInfo property = owner.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
            if (property == null || property.PropertyType != type)
                throw new ArgumentException(owner.FullName + " has no property " + type.Name + " " + name + " for field " + field.Name);
        }
    }
}
