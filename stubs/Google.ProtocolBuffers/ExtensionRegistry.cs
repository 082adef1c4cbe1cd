// Stand-in for Google.ProtocolBuffers (protobuf-csharp-port 2.4.1), which no registry here serves;
// only what ProtoMyRequest.cs and ProtoMyResponse.cs use. The embedded file descriptors are parsed
// by the served package Google.Protobuf. These files declare no extensions, so the registry holds
// nothing.
namespace Google.ProtocolBuffers
{
    public sealed class ExtensionRegistry
    {
    }
}

// ProtoMyRequest.cs names this namespace in an alias (pbc) and uses nothing in it; a namespace
// exists only with a type in it.
namespace Google.ProtocolBuffers.Collections
{
    internal static class Lists
    {
    }
}
