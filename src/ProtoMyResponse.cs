/*
 * Builds, once per process, the protocol buffer descriptors for the MyResponse message from a
 * serialized descriptor embedded as Base64. The static constructor decodes the bytes and passes
 * them to InternalBuildGeneratedFileFrom. The library then calls back into an assigner delegate,
 * which fills the file descriptor, the message descriptor and the field accessor table. These
 * static fields are only populated after that constructor has run, and reading Descriptor or
 * calling any other member of the class triggers it.
 */
namespace DormeVo.Commons {
  public static class ProtoMyResponse {
    /// <summary>
    /// Holds the MyResponse message descriptor, taken from the built file. It stays null until the
    /// assigner runs.
    /// </summary>
    internal static Google.ProtocolBuffers.Descriptors.MessageDescriptor internal__static_DormeVo_Commons_MyResponse__Descriptor;
    /// <summary>
    /// Links each descriptor field to the MyResponse and Builder properties, so reflection-style
    /// access by field descriptor can reach the typed members.
    /// </summary>
    internal static Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::DormeVo.Commons.MyResponse, global::DormeVo.Commons.MyResponse.Builder> internal__static_DormeVo_Commons_MyResponse__FieldAccessorTable;
    #region Extension registration
    /// <summary>
    /// Empty because nothing in this descriptor adds extensions. Callers can still register every
    /// proto file the same way.
    /// </summary>
    public static void RegisterAllExtensions(Google.ProtocolBuffers.ExtensionRegistry registry) {
    }
    #endregion
    #region Static variables
    /// <summary>
    /// Written only inside the assigner callback, never elsewhere.
    /// </summary>
    private static Google.ProtocolBuffers.Descriptors.FileDescriptor descriptor;
    #endregion
    #region Descriptor
    /// <summary>
    /// Any first access to this class runs the static constructor, so this getter sees the built
    /// descriptor.
    /// </summary>
    public static Google.ProtocolBuffers.Descriptors.FileDescriptor Descriptor {
      get { return descriptor; }
    }
    #endregion
    static ProtoMyResponse() {
      // Serialized descriptor bytes. A malformed string would make FromBase64String throw, and
      // that would surface as a TypeInitializationException on first use of the class.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "ChVQcm90b015UmVzcG9uc2UucHJvdG8SE0FDU19QYXJraW5nLkNvbW1vbnMiow0KCk15UmVzcG9uc2USEAoIc3" +
          "RyX3R5cGUYASACKAkSEgoKUXVlcnlfVGltZRgCIAEoCRIRCglTdGF0aW9uTm8YAyABKAkSFAoJSXNTdWNjZXNz" +
          "GAQgASgJOgExEhwKFFJlZ2lzdGVyZWRVc2Vyc0NvdW50GAUgASgJEhQKDENoYW5uZWxTdGF0ZRgGIAEoCRISCg" +
          "ppQ2hhbm5lbElEGAcgASgJEhYKDmJTaW5nbGVDaGFubmVsGAggASgIEhMKC2JSZVNldFZhbGlkGAkgASgIEhQK" +
          "DGJGb2xsb3dWYWxpZBgKIAEoCBISCgpiQ2hlY2tNb2RlGAsgASgIEhIKClJlYWRlclR5cGUYDCABKAkSDAoESX" +
          "NJbhgNIAEoCRIRCgliSXNPbmxpbmUYDiABKAgSFgoOUmVhZGVyU2VyaWFsTm8YDyABKAkSCwoDTUFDGBAgASgJ" +
          "EgoKAklQGBEgASgJEg4KBkhvc3RJUBgSIAEoCRIPCgdTdWJtYXNrGBMgASgJEg8KB0dhdGV3YXkYFCABKAkSDA" +
          "oEcEROUxgVIAEoCRIMCgRiRE5TGBYgASgJEg4KBlN5c0tleRgXIAEoCRISCgpQcm94eURldk5vGBggASgJEg0K" +
          "BURldk5vGBkgASgJEg4KBlNlcmlhbBgaIAEoCRINCgVpVHlwZRgbIAEoCRILCgNWZXIYHCABKAkSEgoKRGV2aW" +
          "NlX0ltZxgdIAEoCRITCgtEZXNjcmlwdGlvbhgeIAEoCRITCgtJc1VkcERldmljZRgfIAEoCRITCgtTdGF0aW9u" +
          "VHlwZRggIAEoCRINCgVpRnVuYxghIAEoCRIOCgZpRGVsYXkYIiABKAkSFQoNSXNfUmVtb3RlQ2FyZBgjIAEoCB" +
          "IOCgZNMUNhcmQYJCABKAUSEgoKUmVtb3RlQ2FyZBglIAEoBRIQCghLZXlQYXJhbRgmIAEoCRIOCgZTZWN0b3IY" +
          "JyABKAUSEgoKQW50aUZvbGxvdxgoIAEoBRIQCghDYXJDb3VudBgpIAEoBRIOCgZPbkxpbmUYKiABKAgSEwoLQ2" +
          "hlY2tSZXBlYXQYKyABKAgSEgoKQ2hhcmdlVHlwZRgsIAEoBRITCgtGcmVlTWludXRlcxgtIAEoBRIQCghTZWdU" +
          "aW1lMRguIAEoCRINCgVVbml0MRgvIAEoBRISCgpVbml0UHJpY2UxGDAgASgFEhEKCU1heFByaWNlMRgxIAEoBR" +
          "IQCghTZWdUaW1lMhgyIAEoCRINCgVVbml0MhgzIAEoBRISCgpVbml0UHJpY2UyGDQgASgFEhEKCU1heFByaWNl" +
          "Mhg1IAEoBRIQCghTZWdUaW1lMxg2IAEoCRINCgVVbml0Mxg3IAEoBRISCgpVbml0UHJpY2UzGDggASgFEhEKCU" +
          "1heFByaWNlMxg5IAEoBRIQCghTZWdUaW1lNBg6IAEoCRINCgVVbml0NBg7IAEoBRISCgpVbml0UHJpY2U0GDwg" +
          "ASgFEhEKCU1heFByaWNlNBg9IAEoBRIQCghTZWdUaW1lNRg+IAEoCRINCgVVbml0NRg/IAEoBRISCgpVbml0UH" +
          "JpY2U1GEAgASgFEhEKCU1heFByaWNlNRhBIAEoBRITCgtNYXhEYXlQcmljZRhCIAEoBRISCgpGdWxsQ2hhcmdl" +
          "GEMgASgFEg4KBlJ1bGVJZBhEIAEoBRIMCgRXYXJuGEUgASgJEhYKDklzX0RvZ1ZhbGlkaXR5GEYgASgIEhMKC0" +
          "RvZ19QcmVEYXlzGEcgASgFEhQKDERvZ19QcmVDb3VudBhIIAEoBRIQCghEb2dfVHlwZRhJIAEoBRITCgtSZWNv" +
          "cmRDb3VudBhKIAEoBRIMCgRNb2RlGEsgASgJEhgKEEZyZWVNaW51dGVDaGFyZ2UYTCABKAUSEAoIV2FpdFRpbW" +
          "UYTSABKAUSDwoHQ2FyQ29kZRhOIAEoCRIPCgdEZXZQb3J0GE8gASgJEhAKCEhvc3RQb3J0GFAgASgJEhMKC1Nl" +
          "cnZpY2VUaW1lGFEgASgJEhQKDENvbnRyb2xDb3VudBhSIAEoBRITCgtNYW51YWxDb3VudBhTIAEoBRIRCglQYX" +
          "JraW5nSUQYVCABKAkSDgoGQ29ycElEGFUgASgJEg4KBkluQ29kZRhWIAEoCRIVCg1JblN0YXRpb25Db2RlGFcg" +
          "ASgJEhEKCUluQ2hhbm5lbBhYIAEoBRIVCg1JbkNoYW5uZWxDb2RlGFkgASgFEhYKB0VuZEZsYWcYWiABKAk6BT" +
          "xFT0Y+");
      // Invoked by the library with the fully built root descriptor. This is the only place the
      // static fields are assigned.
      Google.ProtocolBuffers.Descriptors.FileDescriptor.InternalDescriptorAssigner assigner = delegate(Google.ProtocolBuffers.Descriptors.FileDescriptor root) {
        descriptor = root;
        // Treats the first message type in the file as MyResponse. The accessor table below
        // depends on this index matching.
        internal__static_DormeVo_Commons_MyResponse__Descriptor = Descriptor.MessageTypes[0];
        // The property-name array is read in step with the descriptor's fields, so the order of
        // the names must follow the order of the fields. For example, the first name, "StrType",
        // is bound to the first field.
        internal__static_DormeVo_Commons_MyResponse__FieldAccessorTable = 
            new Google.ProtocolBuffers.FieldAccess.FieldAccessorTable<global::DormeVo.Commons.MyResponse, global::DormeVo.Commons.MyResponse.Builder>(internal__static_DormeVo_Commons_MyResponse__Descriptor,
                new string[] { "StrType", "QueryTime", "StationNo", "IsSuccess", "RegisteredUsersCount", "ChannelState", "IChannelID", "BSingleChannel", "BReSetValid", "BFollowValid", "BCheckMode", "ReaderType", "IsIn", "BIsOnline", "ReaderSerialNo", "MAC", "IP", "HostIP", "Submask", "Gateway", "PDNS", "BDNS", "SysKey", "ProxyDevNo", "DevNo", "Serial", "IType", "Ver", "DeviceImg", "Description", "IsUdpDevice", "StationType", "IFunc", "IDelay", "IsRemoteCard", "M1Card", "RemoteCard", "KeyParam", "Sector", "AntiFollow", "CarCount", "OnLine", "CheckRepeat", "ChargeType", "FreeMinutes", "SegTime1", "Unit1", "UnitPrice1", "MaxPrice1", "SegTime2", "Unit2", "UnitPrice2", "MaxPrice2", "SegTime3", "Unit3", "UnitPrice3", "MaxPrice3", "SegTime4", "Unit4", "UnitPrice4", "MaxPrice4", "SegTime5", "Unit5", "UnitPrice5", "MaxPrice5", "MaxDayPrice", "FullCharge", "RuleId", "Warn", "IsDogValidity", "DogPreDays", "DogPreCount", "DogType", "RecordCount", "Mode", "FreeMinuteCharge", "WaitTime", "CarCode", "DevPort", "HostPort", "ServiceTime", "ControlCount", "ManualCount", "ParkingID", "CorpID", "InCode", "InStationCode", "InChannel", "InChannelCode", "EndFlag", });
        // Returning null tells the library that no extension registry is needed to re-parse the
        // descriptor.
        return null;
      };
      // The empty dependency array means this descriptor imports no other proto files.
      Google.ProtocolBuffers.Descriptors.FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new Google.ProtocolBuffers.Descriptors.FileDescriptor[] {
          }, assigner);
    }
  }
}
