/*
 * Builds the protocol-buffer descriptor for the MyRequest message from an embedded base64 blob and
 * exposes it to the message class. The static constructor decodes the bytes and hands them to the
 * library, which parses them into a file descriptor and calls the assigner delegate back. The
 * delegate stores the file descriptor, picks out the message descriptor and builds the reflection
 * accessor table; the MyRequest message and its Builder read these two internal fields. All of
 * this happens once, when the class is first touched.
 */
using pb = global::Google.ProtocolBuffers;
using pbc = global::Google.ProtocolBuffers.Collections;
using pbd = global::Google.ProtocolBuffers.Descriptors;
using scg = global::System.Collections.Generic;
namespace DormeVo.Commons {
  /// <summary>
  /// Holds the descriptor state that the MyRequest message type relies on for reflection-based
  /// access.
  /// </summary>
  public static class ProtoMyRequest {
    #region Static variables
    /// <summary>
    /// Set inside the assigner; stays null until the static constructor has finished building the
    /// file descriptor.
    /// </summary>
    internal static pbd::MessageDescriptor internal__static_DormeVo_Commons_MyRequest__Descriptor;
    /// <summary>
    /// Maps each descriptor field to the matching property on MyRequest and its Builder, so
    /// reflection can get and set fields by descriptor.
    /// </summary>
    internal static pb::FieldAccess.FieldAccessorTable<global::DormeVo.Commons.MyRequest, global::DormeVo.Commons.MyRequest.Builder> internal__static_DormeVo_Commons_MyRequest__FieldAccessorTable;
    #endregion
    #region Extension registration
    /// <summary>
    /// The descriptor declares no extensions, so there is nothing to add to the registry.
    /// </summary>
    public static void RegisterAllExtensions(pb::ExtensionRegistry registry) {
    }
    #endregion
    #region Descriptor
    /// <summary>
    /// Reading this property runs the static constructor first, so callers get the built descriptor
    /// rather than null.
    /// </summary>
    public static pbd::FileDescriptor Descriptor {
      get { return descriptor; }
    }
    private static pbd::FileDescriptor descriptor;
    
    /// <summary>
    /// The whole descriptor is built here in one step, so every consumer sees either the finished
    /// state or nothing.
    /// </summary>
    static ProtoMyRequest() {
      // The decoded bytes are a serialized protocol-buffer file description; the message name,
      // field numbers and types all come from this data, not from C# code.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          "ChRQcm90b015UmVxdWVzdC5wcm90bxITQUNTX1BhcmtpbmcuQ29tbW9ucyK3EwoJTXlSZXF1ZXN0EhAKCHN0cl90eXBlGAEgAigJEhQKDENvbW1hbmRfVHlwZRgCIAEoCRITCgtEZXZpY2VTeXNJZBgDIAEoCRISCgppQ2hhbm5lbElEGA" +
          "QgASgJEhEKCVN0YXRpb25ObxgFIAEoCRIMCgRJc2luGAYgASgJEhIKClVzZXJTZXJpYWwYByABKAkSEQoJQ2FySW5UaW1lGAggASgJEhIKCk9wZXJhdG9ySWQYCSABKAkSFAoMQ3VycmVudF9UaW1lGAogASgJEg4KBmlMZWRpZBgL" +
          "IAEoCRIRCglpTmV3TGVkaWQYDCABKAkSDwoHaVNlY3RvchgNIAEoCRIPCgdpSW5Nb2RlGA4gASgJEhEKCWlTdGF5TW9kZRgPIAEoCRIPCgdpU3RheVRtGBAgASgJEhEKCWlFeGl0TW9kZRgRIAEoCRITCgtzdHJfTGVkVGV4dBgSIAEoCR" +
          "ITCgtiVXBkYXRlX2xlZBgTIAEoCBITCgtiUmVTZXRWYWxpZBgUIAEoCBIUCgxiRm9sbG93VmFsaWQYFSABKAgSEgoKYkNoZWNrTW9kZRgWIAEoCBITCgtDaGFubmVsTW9kZRgXIAEoCRIRCglpUmVhZGVySUQYGCABKAkSEgoKUmVhZGVy" +
          "VHlwZRgZIAEoCRILCgNNQUMYGiABKAkSCgoCSVAYGyABKAkSDgoGSG9zdElQGBwgASgJEg8KB1N1Ym1hc2sYHSABKAkSDwoHR2F0ZXdheRgeIAEoCRIMCgRwRE5TGB8gASgJEgwKBGJETlMYICABKAkSDgoGU3lzS2V5GCEgASgJEh" +
          "IKClByb3h5RGV2Tm8YIiABKAkSDQoFRGV2Tm8YIyABKAkSDgoGU2VyaWFsGCQgASgJEhAKCE91dHB1dE5vGCUgASgJEg0KBWlGdW5jGCYgASgJEg4KBmlEZWxheRgnIAEoCRITCgtTdGF0aW9uVHlwZRgoIAEoCRIQCghTaG93TW9kZR" +
          "gpIAEoCRINCgVBcnJvdxgqIAEoCRIVCg1TaG93TGVkTnVtYmVyGCsgASgJEhIKCkFycm93Rmxhc2gYLCABKAkSEwoLTnVtYmVyRmxhc2gYLSABKAkSDwoHT3V0UG9ydBguIAEoCRIaChJUaWNrZXRCb3hfTGVkT3JkZXIYLyABKAkS" +
          "HQoVVGlja2V0Qm94X0xlZERpc3BsYXkxGDAgASgJEhoKElRpY2tldEJveF9MZWRUZXh0MRgxIAEoCRIdChVUaWNrZXRCb3hfTGVkRGlzcGxheTIYMiABKAkSGgoSVGlja2V0Qm94X0xlZFRleHQyGDMgASgJEhYKDlRpY2tldEJveF" +
          "9Nb2RlGDQgASgJEhUKDVRpY2tldEJveF9XYXYYNSABKAkSGAoQUmVjZWl2YWJsZUFtb3VudBg2IAEoCRIVCg1Jc19SZW1vdGVDYXJkGDcgASgIEhkKEVBhcmtpbmdTdG9wTnVtYmVyGDggASgJEhIKCkNoYXJnZVR5cGUYOSABKAUSEwoLRn" +
          "JlZU1pbnV0ZXMYOiABKAUSEAoIU2VnVGltZTEYOyABKAkSDQoFVW5pdDEYPCABKAUSEgoKVW5pdFByaWNlMRg9IAEoBRIRCglNYXhQcmljZTEYPiABKAUSEAoIU2VnVGltZTIYPyABKAkSDQoFVW5pdDIYQCABKAUSEgoKVW5pdFByaWNl" +
          "MhhBIAEoBRIRCglNYXhQcmljZTIYQiABKAUSEAoIU2VnVGltZTMYQyABKAkSDQoFVW5pdDMYRCABKAUSEgoKVW5pdFByaWNlMxhFIAEoBRIRCglNYXhQcmljZTMYRiABKAUSEAoIU2VnVGltZTQYRyABKAkSDQoFVW5pdDQYSCABKAUSEg" +
          "oKVW5pdFByaWNlNBhJIAEoBRIRCglNYXhQcmljZTQYSiABKAUSEAoIU2VnVGltZTUYSyABKAkSDQoFVW5pdDUYTCABKAUSEgoKVW5pdFByaWNlNRhNIAEoBRIRCglNYXhQcmljZTUYTiABKAUSEwoLTWF4RGF5UHJpY2UYTyABKAUSEgoKRn" +
          "VsbENoYXJnZRhQIAEoBRISCgpBbnRpRm9sbG93GFEgASgFEhAKCENhckNvdW50GFIgASgFEhIKCklzX0hhdmVEb2cYUyABKAgSDgoGT25saW5lGFQgASgFEhMKC0NoZWNrUmVwZWF0GFUgASgFEhAKCEtleVBhcmFtGFYgASgJEg4KBl" +
          "NlY3RvchhXIAEoBRIQCghDYXJkVHlwZRhYIAEoCRIPCgdwY1N5c25vGFkgASgJEg8KB0ludmFsaWQYWiABKAkSDgoGTTFDYXJkGFsgASgFEhIKClJlbW90ZUNhcmQYXCABKAUSDgoGUnVsZUlkGF0gASgFEhQKDENoYXJnZVNlcmlhbBheIA" +
          "EoCRIPCgdDb25zdW1lGF8gASgFEhEKCUFsYXJtRGVzYxhgIAEoCRIaChJQYXJraW5nVG90YWxOdW1iZXIYYSABKAkSFgoOSXNfRG9nVmFsaWRpdHkYYiABKAgSEwoLRG9nX1ByZURheXMYYyABKAUSFAoMRG9nX1ByZUNvdW50GGQgAS" +
          "gFEgwKBE1vZGUYZSABKAkSFAoMSW1hZ2VEaXJQYXRoGGYgASgJEhEKCUltYWdlTmFtZRhnIAEoCRIRCglJbWFnZURhdGEYaCABKAkSGAoQRnJlZU1pbnV0ZUNoYXJnZRhpIAEoBRIUCgxSZWdpc3RlckNvZGUYaiABKAkSEAoIRG9nX1R5" +
          "cGUYayABKAUSEAoIV2FpdFRpbWUYbCABKAUSEwoLVHJpZ2dlck1vZGUYbSABKAUSDwoHQ2FyQ29kZRhuIAEoCRIPCgdEZXZQb3J0GG8gASgJEhAKCEhvc3RQb3J0GHAgASgJEg8KB0xlZFR5cGUYcSABKAkSFAoMQ29udHJvbENvdW50GH" +
          "IgASgFEhMKC01hbnVhbENvdW50GHMgASgFEhAKCEludGVydmFsGHQgASgFEhIKCkluUmVjb3JkSUQYdSABKAUSDAoEU2VnMRh2IAEoBRIMCgRTZWcyGHcgASgFEgwKBFNlZzMYeCABKAUSDAoEU2VnNBh5IAEoBRIMCgRTZWc1GHogAS" +
          "gFEhEKCVBhcmtpbmdJRBh7IAEoCRIOCgZDb3JwSUQYfCABKAkSDgoGSW5Db2RlGH0gASgJEhUKDUluU3RhdGlvbkNvZGUYfiABKAkSEQoJSW5DaGFubmVsGH8gASgFEhYKDUluQ2hhbm5lbENvZGUYgAEgASgFEhcKB0VuZEZsYWcYgQ" +
          "EgASgJOgU8RU9GPg==");
      // The library calls this back once it has parsed the bytes, passing in the finished file
      // descriptor.
      pbd::FileDescriptor.InternalDescriptorAssigner assigner =
        delegate(pbd::FileDescriptor root) {
          descriptor = root;
          // The file defines a single message, so index 0 is the MyRequest descriptor; the
          // accessor table below must be built after this assignment because it takes this
          // descriptor.
          internal__static_DormeVo_Commons_MyRequest__Descriptor = Descriptor.MessageTypes[0];
          // The names are matched by position to the descriptor's fields, so the array must list
          // them in the same order as the field numbers. Each name must also match a property that
          // exists on the message and its Builder. Adding, removing or reordering a field in the
          // blob without changing this array would pair fields with the wrong properties.
          internal__static_DormeVo_Commons_MyRequest__FieldAccessorTable =
              new pb::FieldAccess.FieldAccessorTable<global::DormeVo.Commons.MyRequest, global::DormeVo.Commons.MyRequest.Builder>(internal__static_DormeVo_Commons_MyRequest__Descriptor,
                  new string[] { "StrType", "CommandType", "DeviceSysId", "IChannelID", "StationNo", "Isin", "UserSerial", "CarInTime", "OperatorId", "CurrentTime", "ILedid", "INewLedid", "ISector", "IInMode", "IStayMode", "IStayTm", "IExitMode", "StrLedText", "BUpdateLed", "BReSetValid", "BFollowValid", "BCheckMode", "ChannelMode", "IReaderID", "ReaderType", "MAC", "IP", "HostIP", "Submask", "Gateway", "PDNS", "BDNS", "SysKey", "ProxyDevNo", "DevNo", "Serial", "OutputNo", "IFunc", "IDelay", "StationType", "ShowMode", "Arrow", "ShowLedNumber", "ArrowFlash", "NumberFlash", "OutPort", "TicketBoxLedOrder", "TicketBoxLedDisplay1", "TicketBoxLedText1", "TicketBoxLedDisplay2", "TicketBoxLedText2", "TicketBoxMode", "TicketBoxWav", "ReceivableAmount", "IsRemoteCard", "ParkingStopNumber", "ChargeType", "FreeMinutes", "SegTime1", "Unit1", "UnitPrice1", "MaxPrice1", "SegTime2", "Unit2", "UnitPrice2", "MaxPrice2", "SegTime3", "Unit3", "UnitPrice3", "MaxPrice3", "SegTime4", "Unit4", "UnitPrice4", "MaxPrice4", "SegTime5", "Unit5", "UnitPrice5", "MaxPrice5", "MaxDayPrice", "FullCharge", "AntiFollow", "CarCount", "IsHaveDog", "Online", "CheckRepeat", "KeyParam", "Sector", "CardType", "PcSysno", "Invalid", "M1Card", "RemoteCard", "RuleId", "ChargeSerial", "Consume", "AlarmDesc", "ParkingTotalNumber", "IsDogValidity", "DogPreDays", "DogPreCount", "Mode", "ImageDirPath", "ImageName", "ImageData", "FreeMinuteCharge", "RegisterCode", "DogType", "WaitTime", "TriggerMode", "CarCode", "DevPort", "HostPort", "LedType", "ControlCount", "ManualCount", "Interval", "InRecordID", "Seg1", "Seg2", "Seg3", "Seg4", "Seg5", "ParkingID", "CorpID", "InCode", "InStationCode", "InChannel", "InChannelCode", "EndFlag" });
          // Returning null tells the library that no extension registry is needed to read the
          // descriptor's options again.
          return null;
        };
      // The empty array means the descriptor imports no other proto files. The library parses the
      // data, checks it and then runs the assigner before returning.
      pbd::FileDescriptor.InternalBuildGeneratedFileFrom(descriptorData,
          new pbd::FileDescriptor[] {
          }, assigner);
    }
    #endregion
  }
}
