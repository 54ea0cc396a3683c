/*
 * Defines two protocol buffer messages: XdTempProcessed holds six float readings, and
 * XdAngleProcessed holds three floats and two RangeStatus enums. Each message records which fields
 * were set as bits in a private _hasBits0 mask. Parsing goes through the static Parser into
 * InternalMergeFrom, which reads tags and calls the property setters, and those setters turn the
 * presence bits on. Serializing goes through WriteTo into InternalWriteTo, which writes only
 * fields whose bit is set, followed by any unknown fields kept from parsing. CalculateSize must
 * count exactly the bytes InternalWriteTo writes, and each message finds its schema in
 * XdLaserReflection by index.
 */
#pragma warning disable 1591, 0612, 3021, 8981
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
namespace XdLaserComm {

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed partial class XdTempProcessed : pb::IMessage<XdTempProcessed>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser for all callers. Its factory builds an empty instance that parsing then fills
    /// through InternalMergeFrom, so every parse starts with all six presence bits clear and every
    /// reading reported as 0.
    /// </summary>
    private static readonly pb::MessageParser<XdTempProcessed> _parser = new pb::MessageParser<XdTempProcessed>(() => new XdTempProcessed());
    /// <summary>
    /// Holds fields read with tags that InternalMergeFrom does not recognise, so they survive a
    /// parse-then-write round trip. It stays null until the first such field arrives, which is why
    /// every use below checks for null or passes it to a library helper.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask: the bit values 1, 2, 4, 8, 16 and 32 mark AirTemp, Mat1Temp, Mat2Temp,
    /// Mat3Temp, Pressure and Humidity as set. Setters turn a bit on and Clear methods turn it off.
    /// The getters, GetHashCode, CalculateSize, InternalWriteTo and MergeFrom all consult it, so a
    /// new field needs its own unused bit.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<XdTempProcessed> Parser { get { return _parser; } }

    /// <summary>
    /// Schema for this message, taken as entry 17 of the message types listed by XdLaserReflection.
    /// Reflection-driven code such as the JSON formatter used by ToString reads field names and
    /// numbers through it, so the index must keep matching this message's position in that list.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      get { return global::XdLaserComm.XdLaserReflection.Descriptor.MessageTypes[17]; }
    }

    /// <summary>
    /// Explicit interface implementation, so that code holding only an IMessage reaches the same
    /// static descriptor.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public XdTempProcessed() {
    }

    /// <summary>
    /// Copy constructor behind Clone. It copies the presence mask together with the raw field
    /// values, so fields unset in the source stay unset in the copy, even if a stale value sits in
    /// the backing field.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public XdTempProcessed(XdTempProcessed other) : this() {
      _hasBits0 = other._hasBits0;
      airTemp_ = other.airTemp_;
      mat1Temp_ = other.mat1Temp_;
      mat2Temp_ = other.mat2Temp_;
      mat3Temp_ = other.mat3Temp_;
      pressure_ = other.pressure_;
      humidity_ = other.humidity_;
      // The unknown-field set is cloned rather than shared, so merging more unknown fields into
      // one message later does not change the other.
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public XdTempProcessed Clone() {
      // Returns an independent copy; setting or clearing fields on either message afterwards
      // leaves the other unchanged.
      return new XdTempProcessed(this);
    }

    /// <summary>Field number for the "air_temp" field.</summary>
    public const int AirTempFieldNumber = 1;
    /// <summary>
    /// Value the AirTemp getter reports while bit 1 of _hasBits0 is clear.
    /// </summary>
    private readonly static float AirTempDefaultValue = 0F;

    /// <summary>
    /// Backing value, meaningful only while bit 1 is set. ClearAirTemp leaves the old number here,
    /// and only the mask hides it.
    /// </summary>
    private float airTemp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float AirTemp {
      // When bit 1 is clear the getter falls back to AirTempDefaultValue, so an unset field reads
      // as 0. Only HasAirTemp tells an absent reading apart from an explicit 0.
      get { if ((_hasBits0 & 1) != 0) { return airTemp_; } else { return AirTempDefaultValue; } }
      set {
        // Any assignment, including 0, marks the field present, so InternalWriteTo will write it
        // and CalculateSize will count its five bytes.
        _hasBits0 |= 1;
        airTemp_ = value;
      }
    }
    /// <summary>Gets whether the "air_temp" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasAirTemp {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "air_temp" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearAirTemp() {
      // Clears only the presence bit; airTemp_ keeps its old value but is no longer returned or
      // written. Example: set AirTemp to 21.5 and then clear it; AirTemp now reads 0, HasAirTemp
      // is false, and the field disappears from the output.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "mat1_temp" field.</summary>
    public const int Mat1TempFieldNumber = 2;
    private readonly static float Mat1TempDefaultValue = 0F;

    private float mat1Temp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float Mat1Temp {
      // Same presence pattern as AirTemp, using mask bit 2: unset reads as 0, and setting any
      // value makes the field present.
      get { if ((_hasBits0 & 2) != 0) { return mat1Temp_; } else { return Mat1TempDefaultValue; } }
      set {
        _hasBits0 |= 2;
        mat1Temp_ = value;
      }
    }
    /// <summary>Gets whether the "mat1_temp" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasMat1Temp {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "mat1_temp" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearMat1Temp() {
      // Clearing leaves mat1Temp_ holding its last value behind bit 2.
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "mat2_temp" field.</summary>
    public const int Mat2TempFieldNumber = 3;
    private readonly static float Mat2TempDefaultValue = 0F;

    private float mat2Temp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float Mat2Temp {
      // Uses mask bit 4, and falls back to 0 while that bit is clear.
      get { if ((_hasBits0 & 4) != 0) { return mat2Temp_; } else { return Mat2TempDefaultValue; } }
      set {
        _hasBits0 |= 4;
        mat2Temp_ = value;
      }
    }
    /// <summary>Gets whether the "mat2_temp" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasMat2Temp {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "mat2_temp" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearMat2Temp() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "mat3_temp" field.</summary>
    public const int Mat3TempFieldNumber = 4;
    private readonly static float Mat3TempDefaultValue = 0F;

    private float mat3Temp_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float Mat3Temp {
      // Uses mask bit 8, and falls back to 0 while that bit is clear.
      get { if ((_hasBits0 & 8) != 0) { return mat3Temp_; } else { return Mat3TempDefaultValue; } }
      set {
        _hasBits0 |= 8;
        mat3Temp_ = value;
      }
    }
    /// <summary>Gets whether the "mat3_temp" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasMat3Temp {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "mat3_temp" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearMat3Temp() {
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "pressure" field.</summary>
    public const int PressureFieldNumber = 5;
    private readonly static float PressureDefaultValue = 0F;

    private float pressure_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float Pressure {
      // Uses mask bit 16, and falls back to 0 while that bit is clear.
      get { if ((_hasBits0 & 16) != 0) { return pressure_; } else { return PressureDefaultValue; } }
      set {
        _hasBits0 |= 16;
        pressure_ = value;
      }
    }
    /// <summary>Gets whether the "pressure" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasPressure {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "pressure" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearPressure() {
      _hasBits0 &= ~16;
    }

    /// <summary>Field number for the "humidity" field.</summary>
    public const int HumidityFieldNumber = 6;
    private readonly static float HumidityDefaultValue = 0F;

    private float humidity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float Humidity {
      // Uses mask bit 32, the highest bit in use; the next field added to this message would need
      // bit 64.
      get { if ((_hasBits0 & 32) != 0) { return humidity_; } else { return HumidityDefaultValue; } }
      set {
        _hasBits0 |= 32;
        humidity_ = value;
      }
    }
    /// <summary>Gets whether the "humidity" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasHumidity {
      get { return (_hasBits0 & 32) != 0; }
    }
    /// <summary>Clears the value of the "humidity" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearHumidity() {
      _hasBits0 &= ~32;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // Null, or an object of any other type, becomes null through the as-cast, and the typed
      // overload then returns false.
      return Equals(other as XdTempProcessed);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(XdTempProcessed other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Values are compared through the getters, so an unset field compares as 0, the same as one
      // explicitly set to 0. The bitwise comparer matches the floats' bit patterns, so two NaNs
      // with identical bits count as equal, while 0.0 and -0.0 do not.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(AirTemp, other.AirTemp)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Mat1Temp, other.Mat1Temp)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Mat2Temp, other.Mat2Temp)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Mat3Temp, other.Mat3Temp)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Pressure, other.Pressure)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Humidity, other.Humidity)) return false;
      // Unknown fields take part as well, so two messages with identical readings still differ if
      // only one carried an unrecognised field. The static object.Equals also covers the case
      // where one or both sets are null.
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      // Starts at 1 and XORs in the bitwise hash of each present reading, then the unknown-field
      // set. Absent fields contribute nothing, and the order of the XORs does not affect the
      // result.
      int hash = 1;
      if (HasAirTemp) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(AirTemp);
      if (HasMat1Temp) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Mat1Temp);
      if (HasMat2Temp) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Mat2Temp);
      if (HasMat3Temp) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Mat3Temp);
      if (HasPressure) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Pressure);
      if (HasHumidity) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Humidity);
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      // Produces JSON text for logs and debugging through the library's diagnostic formatter,
      // which discovers the fields through Descriptor.
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      // Hands the stream to the buffer-based writer, which in turn calls InternalWriteTo below.
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, and only when their presence bit is set, so an
      // unset reading is missing from the bytes entirely rather than sent as 0.
      if (HasAirTemp) {
        // The tag packs the field number and wire type: (1 << 3) | 5 = 13, where 5 is the 32-bit
        // fixed type. The float that follows always takes exactly four bytes.
        output.WriteRawTag(13);
        output.WriteFloat(AirTemp);
      }
      if (HasMat1Temp) {
        // (2 << 3) | 5 = 21. Tags 29, 37, 45 and 53 follow the same rule for fields 3 to 6, and
        // they must match the case labels in InternalMergeFrom.
        output.WriteRawTag(21);
        output.WriteFloat(Mat1Temp);
      }
      if (HasMat2Temp) {
        output.WriteRawTag(29);
        output.WriteFloat(Mat2Temp);
      }
      if (HasMat3Temp) {
        output.WriteRawTag(37);
        output.WriteFloat(Mat3Temp);
      }
      if (HasPressure) {
        output.WriteRawTag(45);
        output.WriteFloat(Pressure);
      }
      if (HasHumidity) {
        output.WriteRawTag(53);
        output.WriteFloat(Humidity);
      }
      if (_unknownFields != null) {
        // Unknown fields go after the known ones, so fields this class does not model are passed
        // on rather than dropped.
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasAirTemp) {
        // Each present float costs one tag byte plus four data bytes. With all six readings
        // present and no unknown fields, the size is 6 × 5 = 30 bytes; with none present it is 0.
        // Any change to InternalWriteTo must be mirrored here.
        size += 1 + 4;
      }
      if (HasMat1Temp) {
        size += 1 + 4;
      }
      if (HasMat2Temp) {
        size += 1 + 4;
      }
      if (HasMat3Temp) {
        size += 1 + 4;
      }
      if (HasPressure) {
        size += 1 + 4;
      }
      if (HasHumidity) {
        size += 1 + 4;
      }
      if (_unknownFields != null) {
        // Adds the encoded length of the retained unknown fields, matching what InternalWriteTo
        // writes for them.
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(XdTempProcessed other) {
      // A null source leaves this message untouched and throws nothing.
      if (other == null) {
        return;
      }
      // Only fields present in other overwrite values here; fields other leaves unset keep their
      // current value and presence. Example: this has AirTemp 20 and Pressure 1000, and other has
      // only AirTemp 22; the result has AirTemp 22 and Pressure 1000.
      if (other.HasAirTemp) {
        AirTemp = other.AirTemp;
      }
      if (other.HasMat1Temp) {
        Mat1Temp = other.Mat1Temp;
      }
      if (other.HasMat2Temp) {
        Mat2Temp = other.Mat2Temp;
      }
      if (other.HasMat3Temp) {
        Mat3Temp = other.Mat3Temp;
      }
      if (other.HasPressure) {
        Pressure = other.Pressure;
      }
      if (other.HasHumidity) {
        Humidity = other.Humidity;
      }
      // The source's unknown fields are added to this message's set, which is created if it was
      // still null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Reads fields into this existing message without resetting it first, so values already set
      // survive unless the input carries the same field. The library routes the reading to
      // InternalMergeFrom.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // ReadTag returns 0 at the end of the input or at the end of the current length-limited
      // message, and that ends the loop.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Any tag not listed goes into the unknown fields, including a known field number sent
            // with a different wire type. For example, field 1 sent as a varint arrives as (1 <<
            // 3) | 0 = 8, so it lands here and AirTemp stays unset.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 13: {
            // Going through the setter marks the field present. If the same tag appears twice, the
            // later value overwrites the earlier, so the last occurrence wins.
            AirTemp = input.ReadFloat();
            break;
          }
          case 21: {
            Mat1Temp = input.ReadFloat();
            break;
          }
          case 29: {
            Mat2Temp = input.ReadFloat();
            break;
          }
          case 37: {
            Mat3Temp = input.ReadFloat();
            break;
          }
          case 45: {
            Pressure = input.ReadFloat();
            break;
          }
          case 53: {
            Humidity = input.ReadFloat();
            break;
          }
        }
      }
    }

  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
  public sealed partial class XdAngleProcessed : pb::IMessage<XdAngleProcessed>
      , pb::IBufferMessage
  {
    /// <summary>
    /// Shared parser for this message; each parse starts from a fresh instance with all five
    /// presence bits clear.
    /// </summary>
    private static readonly pb::MessageParser<XdAngleProcessed> _parser = new pb::MessageParser<XdAngleProcessed>(() => new XdAngleProcessed());
    /// <summary>
    /// Holds unrecognised fields for round-tripping; it stays null until one is read.
    /// </summary>
    private pb::UnknownFieldSet _unknownFields;
    /// <summary>
    /// Presence mask: bit 1 is AngleA, 2 is AngleB, 4 is Intensity, 8 is AngleARange and 16 is
    /// AngleBRange. It follows the same set, clear and read rules as in XdTempProcessed.
    /// </summary>
    private int _hasBits0;

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pb::MessageParser<XdAngleProcessed> Parser { get { return _parser; } }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public static pbr::MessageDescriptor Descriptor {
      // Schema taken as entry 18 of the message types listed by XdLaserReflection, so it must stay
      // aligned with that list.
      get { return global::XdLaserComm.XdLaserReflection.Descriptor.MessageTypes[18]; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    pbr::MessageDescriptor pb::IMessage.Descriptor {
      get { return Descriptor; }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public XdAngleProcessed() {
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public XdAngleProcessed(XdAngleProcessed other) : this() {
      // Copies the presence mask alongside the raw values so the copy reports the same Has
      // results, then clones the unknown fields so the two messages do not share them.
      _hasBits0 = other._hasBits0;
      angleA_ = other.angleA_;
      angleB_ = other.angleB_;
      intensity_ = other.intensity_;
      angleARange_ = other.angleARange_;
      angleBRange_ = other.angleBRange_;
      _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public XdAngleProcessed Clone() {
      return new XdAngleProcessed(this);
    }

    /// <summary>Field number for the "angleA" field.</summary>
    public const int AngleAFieldNumber = 1;
    private readonly static float AngleADefaultValue = 0F;

    private float angleA_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float AngleA {
      // While bit 1 is clear the getter returns 0, so HasAngleA is the only way to tell an absent
      // angle from an explicit 0.
      get { if ((_hasBits0 & 1) != 0) { return angleA_; } else { return AngleADefaultValue; } }
      set {
        _hasBits0 |= 1;
        angleA_ = value;
      }
    }
    /// <summary>Gets whether the "angleA" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasAngleA {
      get { return (_hasBits0 & 1) != 0; }
    }
    /// <summary>Clears the value of the "angleA" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearAngleA() {
      // Clears only the bit; angleA_ keeps its last value but is hidden from getters and from
      // output.
      _hasBits0 &= ~1;
    }

    /// <summary>Field number for the "angleB" field.</summary>
    public const int AngleBFieldNumber = 2;
    private readonly static float AngleBDefaultValue = 0F;

    private float angleB_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float AngleB {
      // Mask bit 2, with the same fallback to 0 while it is clear.
      get { if ((_hasBits0 & 2) != 0) { return angleB_; } else { return AngleBDefaultValue; } }
      set {
        _hasBits0 |= 2;
        angleB_ = value;
      }
    }
    /// <summary>Gets whether the "angleB" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasAngleB {
      get { return (_hasBits0 & 2) != 0; }
    }
    /// <summary>Clears the value of the "angleB" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearAngleB() {
      _hasBits0 &= ~2;
    }

    /// <summary>Field number for the "intensity" field.</summary>
    public const int IntensityFieldNumber = 3;
    private readonly static float IntensityDefaultValue = 0F;

    private float intensity_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public float Intensity {
      // Mask bit 4, with the same fallback to 0 while it is clear.
      get { if ((_hasBits0 & 4) != 0) { return intensity_; } else { return IntensityDefaultValue; } }
      set {
        _hasBits0 |= 4;
        intensity_ = value;
      }
    }
    /// <summary>Gets whether the "intensity" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasIntensity {
      get { return (_hasBits0 & 4) != 0; }
    }
    /// <summary>Clears the value of the "intensity" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearIntensity() {
      _hasBits0 &= ~4;
    }

    /// <summary>Field number for the "angleARange" field.</summary>
    public const int AngleARangeFieldNumber = 4;
    /// <summary>
    /// Value both range getters report while their presence bit is clear, so an absent range reads
    /// as RangeStatus.Within.
    /// </summary>
    private readonly static global::XdLaserComm.RangeStatus AngleARangeDefaultValue = global::XdLaserComm.RangeStatus.Within;

    private global::XdLaserComm.RangeStatus angleARange_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::XdLaserComm.RangeStatus AngleARange {
      // Bit 8 tracks this field. Because an unset field also reads as Within, only HasAngleARange
      // separates an explicit Within from a range that was never sent.
      get { if ((_hasBits0 & 8) != 0) { return angleARange_; } else { return AngleARangeDefaultValue; } }
      set {
        _hasBits0 |= 8;
        angleARange_ = value;
      }
    }
    /// <summary>Gets whether the "angleARange" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasAngleARange {
      get { return (_hasBits0 & 8) != 0; }
    }
    /// <summary>Clears the value of the "angleARange" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearAngleARange() {
      // Clearing makes the getter report Within again, and the field is dropped from the output.
      _hasBits0 &= ~8;
    }

    /// <summary>Field number for the "angleBRange" field.</summary>
    public const int AngleBRangeFieldNumber = 5;
    private readonly static global::XdLaserComm.RangeStatus AngleBRangeDefaultValue = global::XdLaserComm.RangeStatus.Within;

    private global::XdLaserComm.RangeStatus angleBRange_;
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public global::XdLaserComm.RangeStatus AngleBRange {
      // Mask bit 16, the highest bit used by this message, with the same Within fallback.
      get { if ((_hasBits0 & 16) != 0) { return angleBRange_; } else { return AngleBRangeDefaultValue; } }
      set {
        _hasBits0 |= 16;
        angleBRange_ = value;
      }
    }
    /// <summary>Gets whether the "angleBRange" field is set</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool HasAngleBRange {
      get { return (_hasBits0 & 16) != 0; }
    }
    /// <summary>Clears the value of the "angleBRange" field</summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void ClearAngleBRange() {
      _hasBits0 &= ~16;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override bool Equals(object other) {
      // Null, or an object of another type, becomes null and compares unequal.
      return Equals(other as XdAngleProcessed);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public bool Equals(XdAngleProcessed other) {
      if (ReferenceEquals(other, null)) {
        return false;
      }
      if (ReferenceEquals(other, this)) {
        return true;
      }
      // Floats are compared by bit pattern through the getters, so unset angles compare as 0, NaNs
      // with identical bits match, and 0.0 differs from -0.0.
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(AngleA, other.AngleA)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(AngleB, other.AngleB)) return false;
      if (!pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.Equals(Intensity, other.Intensity)) return false;
      // Enum values are compared directly, and an unset range compares equal to one explicitly set
      // to Within.
      if (AngleARange != other.AngleARange) return false;
      if (AngleBRange != other.AngleBRange) return false;
      return Equals(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override int GetHashCode() {
      int hash = 1;
      if (HasAngleA) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(AngleA);
      if (HasAngleB) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(AngleB);
      if (HasIntensity) hash ^= pbc::ProtobufEqualityComparers.BitwiseSingleEqualityComparer.GetHashCode(Intensity);
      // An enum's hash enters only when its presence bit is set, like the floats above.
      if (HasAngleARange) hash ^= AngleARange.GetHashCode();
      if (HasAngleBRange) hash ^= AngleBRange.GetHashCode();
      if (_unknownFields != null) {
        hash ^= _unknownFields.GetHashCode();
      }
      return hash;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public override string ToString() {
      return pb::JsonFormatter.ToDiagnosticString(this);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void WriteTo(pb::CodedOutputStream output) {
      output.WriteRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalWriteTo(ref pb::WriteContext output) {
      // Fields are written in field-number order, each only when its presence bit is set, and
      // unknown fields come last.
      if (HasAngleA) {
        // (1 << 3) | 5 = 13: field 1 with the 32-bit fixed wire type, followed by four bytes.
        // Fields 2 and 3 use 21 and 29 in the same way.
        output.WriteRawTag(13);
        output.WriteFloat(AngleA);
      }
      if (HasAngleB) {
        output.WriteRawTag(21);
        output.WriteFloat(AngleB);
      }
      if (HasIntensity) {
        output.WriteRawTag(29);
        output.WriteFloat(Intensity);
      }
      if (HasAngleARange) {
        // (4 << 3) | 0 = 32: field 4 with the varint wire type, because an enum is written as a
        // varint of its integer value.
        output.WriteRawTag(32);
        output.WriteEnum((int) AngleARange);
      }
      if (HasAngleBRange) {
        // (5 << 3) | 0 = 40: field 5, also a varint.
        output.WriteRawTag(40);
        output.WriteEnum((int) AngleBRange);
      }
      if (_unknownFields != null) {
        _unknownFields.WriteTo(ref output);
      }
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public int CalculateSize() {
      int size = 0;
      if (HasAngleA) {
        // Each present float costs one tag byte plus four bytes of data.
        size += 1 + 4;
      }
      if (HasAngleB) {
        size += 1 + 4;
      }
      if (HasIntensity) {
        size += 1 + 4;
      }
      if (HasAngleARange) {
        // An enum costs one tag byte plus the varint length of its integer. A value from 0 to 127
        // takes one byte, so the field adds 2 bytes, while a negative value takes ten. With all
        // five fields present and small enum values, the total is 3 × 5 + 2 × 2 = 19 bytes.
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AngleARange);
      }
      if (HasAngleBRange) {
        size += 1 + pb::CodedOutputStream.ComputeEnumSize((int) AngleBRange);
      }
      if (_unknownFields != null) {
        size += _unknownFields.CalculateSize();
      }
      return size;
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(XdAngleProcessed other) {
      // A null source is ignored.
      if (other == null) {
        return;
      }
      // Only fields present in other are copied; fields other leaves unset keep their current
      // value and presence here, so merging an empty message changes nothing except adding unknown
      // fields.
      if (other.HasAngleA) {
        AngleA = other.AngleA;
      }
      if (other.HasAngleB) {
        AngleB = other.AngleB;
      }
      if (other.HasIntensity) {
        Intensity = other.Intensity;
      }
      if (other.HasAngleARange) {
        AngleARange = other.AngleARange;
      }
      if (other.HasAngleBRange) {
        AngleBRange = other.AngleBRange;
      }
      // Appends the source's unknown fields, creating this message's set if it was null.
      _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
    }

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    public void MergeFrom(pb::CodedInputStream input) {
      // Merges the stream into the existing fields without resetting them; the library calls
      // InternalMergeFrom to do the reading.
      input.ReadRawMessage(this);
    }
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("protoc", null)]
    void pb::IBufferMessage.InternalMergeFrom(ref pb::ParseContext input) {
      uint tag;
      // The loop ends when ReadTag returns 0, at the end of the input or of the message's length
      // limit.
      while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
          default:
            // Unrecognised tags, or a known field number with an unexpected wire type, are kept as
            // unknown fields instead of raising an error.
            _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, ref input);
            break;
          case 13: {
            // The setter marks the field present, and a repeated tag overwrites the earlier value.
            AngleA = input.ReadFloat();
            break;
          }
          case 21: {
            AngleB = input.ReadFloat();
            break;
          }
          case 29: {
            Intensity = input.ReadFloat();
            break;
          }
          case 32: {
            // The integer read is cast to RangeStatus without checking it against the enum's
            // members, so a number outside the enum is still stored, marked present, and later
            // written back unchanged.
            AngleARange = (global::XdLaserComm.RangeStatus) input.ReadEnum();
            break;
          }
          case 40: {
            // Same unchecked cast for field 5; like the other fields, the last occurrence in the
            // input wins.
            AngleBRange = (global::XdLaserComm.RangeStatus) input.ReadEnum();
            break;
          }
        }
      }
    }

  }

}

#endregion Designer generated code
