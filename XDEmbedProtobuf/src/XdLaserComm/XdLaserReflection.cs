#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace XdLaserComm {

  /// <summary>Holder for reflection information generated from XdLaser.proto</summary>
  public static class XdLaserReflection {
    #region Descriptor
    /// <summary>File descriptor for XdLaser.proto</summary>
    public static pbr::FileDescriptor Descriptor {
      // Returns the field filled in by the static constructor. The runtime runs that constructor
      // before any static member is used, so a caller never sees the field before it is set. If
      // the constructor throws, whether from a bad Base64 text or a descriptor that does not
      // parse, every access here raises TypeInitializationException instead of returning null.
      get { return descriptor; }
    }
    /// <summary>
    /// Written only once, by the static constructor below, and never reassigned afterwards. Later
    /// reads therefore all share one FileDescriptor object.
    /// </summary>
    private static pbr::FileDescriptor descriptor;

    /// <summary>
    /// Type initializer that the runtime runs once, with thread-safe locking, before the first
    /// access to any static member. The steps must happen in this order: decode the text to bytes,
    /// then build the descriptor from those bytes together with the CLR type table. A failure at
    /// either step leaves the class unusable for the life of the application domain, because a type
    /// initializer is not retried.
    /// </summary>
    static XdLaserReflection() {
      // string.Concat joins the quoted pieces into one Base64 text before it is decoded. The split
      // into pieces affects only the source layout: the result is the same as one long literal.
      // Convert.FromBase64String throws FormatException when the joined text has characters
      // outside the Base64 alphabet, or a length and padding that do not form whole four-character
      // groups. Changing, adding or removing any character therefore makes decoding fail or yields
      // different descriptor bytes, and those bytes may no longer parse.
      byte[] descriptorData = global::System.Convert.FromBase64String(
          string.Concat(
            "Cg1YZExhc2VyLnByb3RvEgtYZExhc2VyQ29tbSJACghQcm90b1ZlchIYCgdW",
            "ZXJzaW9uGAEgAigJOgcxLjAuMS4wEhoKBlVwZGF0ZRgCIAIoCToKMjAyMi0w",
            "OC0xOSJ6Cg1TdGF0aWNTZW5zb3JzEg8KB0FpclRlbXAYAiABKAISEAoITWF0",
            "VGVtcDEYAyABKAISEAoITWF0VGVtcDIYBCABKAISEAoITWF0VGVtcDMYBSAB",
            "KAISEAoISHVtaWRpdHkYBiABKAISEAoIQWlyUHJlc3MYByABKAIiNgoNQ29u",
            "ZmlnQ29udGVudBISCgpJc0xhc3RQYWdlGAEgAigIEhEKCUNvbmZpZ1N0chgC",
            "IAIoDCLWAQoISXBQYXJhbXMSDQoFQWRkcjEYASACKA0SDQoFQWRkcjIYAiAC",
            "KA0SDQoFQWRkcjMYAyACKA0SDQoFQWRkcjQYBCACKA0SEAoIU3VibWFzazEY",
            "BSABKA0SEAoIU3VibWFzazIYBiABKA0SEAoIU3VibWFzazMYByABKA0SEAoI",
            "U3VibWFzazQYCCABKA0SEAoIR2F0ZXdheTEYCSABKA0SEAoIR2F0ZXdheTIY",
            "CiABKA0SEAoIR2F0ZXdheTMYCyABKA0SEAoIR2F0ZXdheTQYDCABKA0iSQoP",
            "RmlybXdhcmVWZXJzaW9uEgwKBFZlcjEYASACKA0SDAoEVmVyMhgCIAIoDRIM",
            "CgRWZXIzGAMgAigNEgwKBFZlcjQYBCACKA0iwwMKB0N0cmxDbWQSJQoFQ21k",
            "SUQYASACKA4yFi5YZExhc2VyQ29tbS5DdHJsQ21kSUQSFQoNVHJhbnNmZXJT",
            "dGFydBgCIAEoCBIQCghEZWFkcGF0aBgDIAEoAhIxCg1TdGF0aWNTZW5zb3Jz",
            "GAQgASgLMhouWGRMYXNlckNvbW0uU3RhdGljU2Vuc29ycxIxCgpSdERhdGFU",
            "eXBlGAUgASgOMh0uWGRMYXNlckNvbW0uUmVhbHRpbWVEYXRhVHlwZRIeChZV",
            "cGxvYWRDb25maWdQYWdlTnVtYmVyGAYgASgNEhoKEkRvd25sb2FkSW5pQ29u",
            "dGVudBgHIAMoBxI5ChVEb3dubG9hZENvbmZpZ0NvbnRlbnQYCCABKAsyGi5Y",
            "ZExhc2VyQ29tbS5Db25maWdDb250ZW50EiQKBVNldElwGAkgASgLMhUuWGRM",
            "YXNlckNvbW0uSXBQYXJhbXMSJgoIWGRNZXRyaWMYCiABKA4yFC5YZExhc2Vy",
            "Q29tbS5NZXRyaWNzEhAKCE1hdENvZWZmGAsgASgCEisKCUFuZ2xlVW5pdBgM",
            "IAEoDjIYLlhkTGFzZXJDb21tLkFuZ3VsYXJVbml0IvgCCghSZXNwb25zZRI2",
            "CgdNc2dUeXBlGAEgAigOMhYuWGRMYXNlckNvbW0uWGRNc2dUeXBlOg1YZENt",
            "ZFJlc3BvbnNlEiUKBUNtZElEGAIgAigOMhYuWGRMYXNlckNvbW0uQ3RybENt",
            "ZElEEicKB0VyckNvZGUYAyACKA4yFi5YZExhc2VyQ29tbS5FcnJvckNvZGUS",
            "EQoJU2VyaWFsTnVtGAQgASgREi8KCUZ3VmVyc2lvbhgFIAEoCzIcLlhkTGFz",
            "ZXJDb21tLkZpcm13YXJlVmVyc2lvbhImCgRNb2RlGAYgASgOMhguWGRMYXNl",
            "ckNvbW0uWGRMYXNlck1vZGUSFgoOVXBsb2FkSW5pUGFyYW0YByADKAcSNwoT",
            "VXBsb2FkQ29uZmlnQ29udGVudBgIIAEoCzIaLlhkTGFzZXJDb21tLkNvbmZp",
            "Z0NvbnRlbnQSJwoIR2V0U2V0SXAYCSABKAsyFS5YZExhc2VyQ29tbS5JcFBh",
            "cmFtcyKbAQoMUmVhbHRpbWVEYXRhEjcKB01zZ1R5cGUYASACKA4yFi5YZExh",
            "c2VyQ29tbS5YZE1zZ1R5cGU6DlhkUmVhbHRpbWVEYXRhEiUKB3JYZERhdGEY",
            "AiABKAsyFC5YZExhc2VyQ29tbS5SYXdEYXRhEisKB3BYZERhdGEYAyABKAsy",
            "Gi5YZExhc2VyQ29tbS5Qcm9jZXNzZWREYXRhIq0BCgdSYXdEYXRhEiMKBXJY",
            "ZDNkGAEgAigLMhQuWGRMYXNlckNvbW0uWGQzZFJhdxInCgdyWGRUZW1wGAIg",
            "ASgLMhYuWGRMYXNlckNvbW0uWGRUZW1wUmF3EikKCHJYZEFuZ2xlGAMgASgL",
            "MhcuWGRMYXNlckNvbW0uWGRBbmdsZVJhdxIpCghyWGRMZXZlbBgEIAEoCzIX",
            "LlhkTGFzZXJDb21tLlhkTGV2ZWxSYXci0wIKB1hkM2RSYXcSEQoJVGltZXN0",
            "YW1wGAEgAigGEgsKA0FRQhgCIAIoBxILCgNTaW4YAyACKBESCwoDQ29zGAQg",
            "AigREhEKCUludGVuc2l0eRgFIAIoERIOCgZTdGF0dXMYBiACKBESFgoOTGF0",
            "Y2hlZENvdW50ZXIYByACKA0SEgoKTGF0Y2hlZEFRQhgIIAIoBxIYChBMYXRj",
            "aGVkVGltZXN0YW1wGAkgAigHEhEKCUR1dHljeWNsZRgKIAIoDRIQCghUdWJl",
            "VGVtcBgLIAIoERIQCghOb3NlVGVtcBgMIAIoERITCgtCcmFja2V0VGVtcBgN",
            "IAIoERIQCghCYXNlVGVtcBgOIAIoERIWCg5TdHJhaWdodG5lc3NYWBgPIAEo",
            "ERIWCg5TdHJhaWdodG5lc3NZWRgQIAEoERIXCg9TdHJhaWdodG5lc3NJbnQY",
            "ESABKBEidgoJWGRUZW1wUmF3Eg8KB0FpclRlbXAYASACKBESEAoITWF0MVRl",
            "bXAYAiACKBESEAoITWF0MlRlbXAYAyACKBESEAoITWF0M1RlbXAYBCACKBES",
            "EAoIUHJlc3N1cmUYBSACKBESEAoISHVtaWRpdHkYBiACKBEiPwoKWGRBbmds",
            "ZVJhdxIOCgZBbmdsZUEYASACKBESDgoGQW5nbGVCGAIgAigREhEKCUludGVu",
            "c2l0eRgDIAIoESIwCgpYZExldmVsUmF3EhAKCE1lYUxldmVsGAEgAigREhAK",
            "CFJlZkxldmVsGAIgAigRIssBCg1Qcm9jZXNzZWREYXRhEikKBXBYZDNkGAEg",
            "AigLMhouWGRMYXNlckNvbW0uWGQzZFByb2Nlc3NlZBItCgdwWGRUZW1wGAIg",
            "ASgLMhwuWGRMYXNlckNvbW0uWGRUZW1wUHJvY2Vzc2VkEi8KCHBYZEFuZ2xl",
            "GAMgASgLMh0uWGRMYXNlckNvbW0uWGRBbmdsZVByb2Nlc3NlZBIvCghwWGRM",
            "ZXZlbBgEIAEoCzIdLlhkTGFzZXJDb21tLlhkTGV2ZWxQcm9jZXNzZWQipgEK",
            "DVhkM2RQcm9jZXNzZWQSEQoJVGltZXN0YW1wGAEgAigBEi4KCFhkTWV0cmlj",
            "GAIgAigOMhQuWGRMYXNlckNvbW0uTWV0cmljczoGTWV0cmljEicKBlJ0RGF0",
            "YRgDIAIoCzIXLlhkTGFzZXJDb21tLlJ0UHJvY0RhdGESKQoHRmx0RGF0YRgE",
            "IAEoCzIYLlhkTGFzZXJDb21tLkZsdFByb2NEYXRhIqsECgpSdFByb2NEYXRh",
            "EhAKCExhc2VyUG9zGAEgAigBEkgKC0xhc2VyU3RhdHVzGAIgAigOMiUuWGRM",
            "YXNlckNvbW0uUnRQcm9jRGF0YS5YZExhc2VyU3RhdHVzOgxMQVNFUl9OT1JN",
            "QUwSEAoITGFzZXJJbnQYAyACKAISMgoIUG9zUmFuZ2UYBCACKA4yGC5YZExh",
            "c2VyQ29tbS5SYW5nZVN0YXR1czoGV0lUSElOEhIKCkxhdGNoZWRQb3MYBSAC",
            "KAESEAoIVHViZVRlbXAYBiACKAISEAoITm9zZVRlbXAYByACKAISEwoLQnJh",
            "Y2tldFRlbXAYCCACKAISEAoIQmFzZVRlbXAYCSACKAISFgoOU3RyYWlnaHRu",
            "ZXNzWFgYCiABKAISFgoOU3RyYWlnaHRuZXNzWVkYCyABKAISFwoPU3RyYWln",
            "aHRuZXNzSW50GAwgASgCEjQKClN0clhYUmFuZ2UYDSABKA4yGC5YZExhc2Vy",
            "Q29tbS5SYW5nZVN0YXR1czoGV0lUSElOEjQKClN0cllZUmFuZ2UYDiABKA4y",
            "GC5YZExhc2VyQ29tbS5SYW5nZVN0YXR1czoGV0lUSElOImcKDVhkTGFzZXJT",
            "dGF0dXMSEAoMTEFTRVJfTk9STUFMEAASCwoHV0FSTV9VUBABEg4KClBBVEhf",
            "RVJST1IQAhIOCgpPVkVSX1NQRUVEEAMSFwoTVU5LTk9XTl9MQVNFUlNUQVRV",
            "UxAEIpMBCgtGbHRQcm9jRGF0YRIQCghMYXNlclBvcxgBIAIoARIWCg5TdHJh",
            "aWdodG5lc3NYWBgCIAEoAhIWCg5TdHJhaWdodG5lc3NZWRgDIAEoAhIOCgZB",
            "bmdsZUEYBCABKAISDgoGQW5nbGVCGAUgASgCEhAKCE1lYUxldmVsGAYgASgC",
            "EhAKCFJlZkxldmVsGAcgASgCInwKD1hkVGVtcFByb2Nlc3NlZBIPCgdBaXJU",
            "ZW1wGAEgAigCEhAKCE1hdDFUZW1wGAIgAigCEhAKCE1hdDJUZW1wGAMgAigC",
            "EhAKCE1hdDNUZW1wGAQgAigCEhAKCFByZXNzdXJlGAUgAigCEhAKCEh1bWlk",
            "aXR5GAYgAigCIrMBChBYZEFuZ2xlUHJvY2Vzc2VkEg4KBkFuZ2xlQRgBIAIo",
            "AhIOCgZBbmdsZUIYAiACKAISEQoJSW50ZW5zaXR5GAMgAigCEjUKC0FuZ2xl",
            "QVJhbmdlGAQgAigOMhguWGRMYXNlckNvbW0uUmFuZ2VTdGF0dXM6BldJVEhJ",
            "ThI1CgtBbmdsZUJSYW5nZRgFIAIoDjIYLlhkTGFzZXJDb21tLlJhbmdlU3Rh",
            "dHVzOgZXSVRISU4iqAEKEFhkTGV2ZWxQcm9jZXNzZWQSEAoITWVhTGV2ZWwY",
            "ASACKAISEAoIUmVmTGV2ZWwYAiACKAISNwoNTWVhTGV2ZWxSYW5nZRgDIAIo",
            "DjIYLlhkTGFzZXJDb21tLlJhbmdlU3RhdHVzOgZXSVRISU4SNwoNUmVmTGV2",
            "ZWxSYW5nZRgEIAIoDjIYLlhkTGFzZXJDb21tLlJhbmdlU3RhdHVzOgZXSVRI",
            "SU4qgQMKCUN0cmxDbWRJRBIOCgpVbmtub3duY21kEAASCwoHQ29ubmVjdBAB",
            "EhAKDEdldFNlcmlhbE51bRACEhAKDEdldEZ3VmVyc2lvbhADEgsKB0dldE1v",
            "ZGUQBBIQCgxUcmFuc2ZlckRhdGEQBRIOCgpSZXNldExhc2VyEAYSDwoLU2V0",
            "RGVhZHBhdGgQBxIYChRBY3RpdmVXZWF0aGVyU3RhdGlvbhAIEhEKDVNldFJ0",
            "RGF0YVR5cGUQCRIUChBEb3dubG9hZEluaVBhcmFtEAoSEgoOVXBsb2FkSW5p",
            "UGFyYW0QCxIQCgxTYXZlSW5pUGFyYW0QDBISCg5Eb3dubG9hZENvbmZpZxAN",
            "EhAKDFVwbG9hZENvbmZpZxAOEg0KCVNldElwYWRkchAPEg0KCUdldElwYWRk",
            "chAQEg4KClNldE1ldHJpY3MQERISCg5TZXRDb2VmZmljaWVudBASEhIKDlNl",
            "dEFuZ3VsYXJVbml0EBMSDgoKRGlzY29ubmVjdBAUKvkBCglFcnJvckNvZGUS",
            "DgoKU3VjY2Vzc2Z1bBAAEg4KCkNtZEludmFpbGQQARIQCgxQYXJhbUludmFp",
            "bGQQAhISCg5SZWNlaXZlVGltZW91dBADEhEKDUNvbm5lY3RGYWlsZWQQBBIO",
            "CgpTZW5kRmFpbGVkEAUSEgoOQ29uZmlnTm90U2F2ZWQQBhIXChNDb25maWdI",
            "YXNOb01vcmVQYWdlEAcSEwoPUmVhZENvbmZpZ0Vycm9yEAgSDwoLSW5pTm90",
            "U2F2ZWQQCRIOCgpJcE5vdFNhdmVkEAoSDQoJQ21kRmFpbGVkEAsSEQoNQ21k",
            "Tm90U3VwcG9ydBAMKkEKCVhkTXNnVHlwZRINCglYZEN0cmxDbWQQARIRCg1Y",
            "ZENtZFJlc3BvbnNlEAISEgoOWGRSZWFsdGltZURhdGEQAyo0CgtSYW5nZVN0",
            "YXR1cxIKCgZXSVRISU4QABIICgRPVkVSEAESDwoLRVJST1JfUkFOR0UQAipN",
            "ChBSZWFsdGltZURhdGFUeXBlEggKBE5vbmUQABIHCgNSYXcQARINCglQcm9j",
            "ZXNzZWQQAhIXChNQcm9jZXNzZWRXaXRoRmlsdGVyEAYqQgoLWGRMYXNlck1v",
            "ZGUSCwoHVW5rbm93bhAAEggKBFhkMWQQARIICgRYZDNkEAISCAoEWGQ1ZBAD",
            "EggKBFhkNmQQBCoiCgdNZXRyaWNzEgoKBk1ldHJpYxAAEgsKB0VuZ2xpc2gQ",
            "ASovCgtBbmd1bGFyVW5pdBIKCgZBUkNTRUMQARIICgRJTkNIEAISCgoGTUVU",
            "UklDEAM="));
      // Parses the bytes as a serialized FileDescriptorProto. The empty FileDescriptor array says
      // the schema depends on no other proto files. The outer GeneratedClrTypeInfo receives the
      // top-level enum types, null for extensions, and one entry per message. Each entry gives the
      // CLR type, its static Parser and its property names, then oneof names, nested enums,
      // extensions and nested messages, in that order. Entries and names line up by position with
      // the messages and fields declared in the bytes. For example, ProtoVer's "Version" and
      // "Update" map to its first and second fields. RtProcData is the only entry with a nested
      // enum, XdLaserStatus. A count or order that disagrees with the bytes breaks this binding.
      descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
          new pbr::FileDescriptor[] { },
          new pbr::GeneratedClrTypeInfo(new[] {typeof(global::XdLaserComm.CtrlCmdID), typeof(global::XdLaserComm.ErrorCode), typeof(global::XdLaserComm.XdMsgType), typeof(global::XdLaserComm.RangeStatus), typeof(global::XdLaserComm.RealtimeDataType), typeof(global::XdLaserComm.XdLaserMode), typeof(global::XdLaserComm.Metrics), typeof(global::XdLaserComm.AngularUnit), }, null, new pbr::GeneratedClrTypeInfo[] {
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.ProtoVer), global::XdLaserComm.ProtoVer.Parser, new[]{ "Version", "Update" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.StaticSensors), global::XdLaserComm.StaticSensors.Parser, new[]{ "AirTemp", "MatTemp1", "MatTemp2", "MatTemp3", "Humidity", "AirPress" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.ConfigContent), global::XdLaserComm.ConfigContent.Parser, new[]{ "IsLastPage", "ConfigStr" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.IpParams), global::XdLaserComm.IpParams.Parser, new[]{ "Addr1", "Addr2", "Addr3", "Addr4", "Submask1", "Submask2", "Submask3", "Submask4", "Gateway1", "Gateway2", "Gateway3", "Gateway4" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.FirmwareVersion), global::XdLaserComm.FirmwareVersion.Parser, new[]{ "Ver1", "Ver2", "Ver3", "Ver4" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.CtrlCmd), global::XdLaserComm.CtrlCmd.Parser, new[]{ "CmdID", "TransferStart", "Deadpath", "StaticSensors", "RtDataType", "UploadConfigPageNumber", "DownloadIniContent", "DownloadConfigContent", "SetIp", "XdMetric", "MatCoeff", "AngleUnit" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.Response), global::XdLaserComm.Response.Parser, new[]{ "MsgType", "CmdID", "ErrCode", "SerialNum", "FwVersion", "Mode", "UploadIniParam", "UploadConfigContent", "GetSetIp" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.RealtimeData), global::XdLaserComm.RealtimeData.Parser, new[]{ "MsgType", "RXdData", "PXdData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.RawData), global::XdLaserComm.RawData.Parser, new[]{ "RXd3D", "RXdTemp", "RXdAngle", "RXdLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.Xd3dRaw), global::XdLaserComm.Xd3dRaw.Parser, new[]{ "Timestamp", "AQB", "Sin", "Cos", "Intensity", "Status", "LatchedCounter", "LatchedAQB", "LatchedTimestamp", "Dutycycle", "TubeTemp", "NoseTemp", "BracketTemp", "BaseTemp", "StraightnessXX", "StraightnessYY", "StraightnessInt" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.XdTempRaw), global::XdLaserComm.XdTempRaw.Parser, new[]{ "AirTemp", "Mat1Temp", "Mat2Temp", "Mat3Temp", "Pressure", "Humidity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.XdAngleRaw), global::XdLaserComm.XdAngleRaw.Parser, new[]{ "AngleA", "AngleB", "Intensity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.XdLevelRaw), global::XdLaserComm.XdLevelRaw.Parser, new[]{ "MeaLevel", "RefLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.ProcessedData), global::XdLaserComm.ProcessedData.Parser, new[]{ "PXd3D", "PXdTemp", "PXdAngle", "PXdLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.Xd3dProcessed), global::XdLaserComm.Xd3dProcessed.Parser, new[]{ "Timestamp", "XdMetric", "RtData", "FltData" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.RtProcData), global::XdLaserComm.RtProcData.Parser, new[]{ "LaserPos", "LaserStatus", "LaserInt", "PosRange", "LatchedPos", "TubeTemp", "NoseTemp", "BracketTemp", "BaseTemp", "StraightnessXX", "StraightnessYY", "StraightnessInt", "StrXXRange", "StrYYRange" }, null, new[]{ typeof(global::XdLaserComm.RtProcData.Types.XdLaserStatus) }, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.FltProcData), global::XdLaserComm.FltProcData.Parser, new[]{ "LaserPos", "StraightnessXX", "StraightnessYY", "AngleA", "AngleB", "MeaLevel", "RefLevel" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.XdTempProcessed), global::XdLaserComm.XdTempProcessed.Parser, new[]{ "AirTemp", "Mat1Temp", "Mat2Temp", "Mat3Temp", "Pressure", "Humidity" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.XdAngleProcessed), global::XdLaserComm.XdAngleProcessed.Parser, new[]{ "AngleA", "AngleB", "Intensity", "AngleARange", "AngleBRange" }, null, null, null, null),
            new pbr::GeneratedClrTypeInfo(typeof(global::XdLaserComm.XdLevelProcessed), global::XdLaserComm.XdLevelProcessed.Parser, new[]{ "MeaLevel", "RefLevel", "MeaLevelRange", "RefLevelRange" }, null, null, null, null)
          }));
    }
    #endregion
  }
}

#endregion Designer generated code
