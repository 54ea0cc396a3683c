/*
 * Holds a set of twenty-one parameter values and converts them between three forms: a sequence of
 * decimal strings, a packed array of unsigned 32-bit words as carried in a Protobuf repeated
 * field, and text. The string constructor and both text methods use one field order, so the lines
 * from ToStringLines, once split, can be parsed back by the constructor. FromUInt32Array and
 * ToUInt32Array share a second layout of eleven words. Each word holds two 16-bit values with the
 * first in the high half, and the float PressureOffset is split across two adjacent words. Apart
 * from what parsing and casting impose, no method checks ranges.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Google.Protobuf;
using Google.Protobuf.Collections;

namespace XDEmbedProtobuf
{
    /// <summary>
    /// Every property defaults to zero, and zero is also what any value left unset by a parser
    /// keeps.
    /// </summary>
    public class XdSystemParameters
    {
        /// <summary>
        /// Each ushort value ranges from 0 to 65535, which is the range the string parser accepts
        /// and the size of each half of a packed word.
        /// </summary>
        public ushort IfmAqbXoffset { get; set; }
        public ushort IfmAqbYoffset { get; set; }
        public ushort PathErrUpperOffset { get; set; }
        public ushort PathErrLowerOffset { get; set; }
        public ushort TubeCtrlPointOffset { get; set; }
        public ushort TubeWarmPointOffset { get; set; }
        public ushort TubeUpperLimitOffset { get; set; }
        public ushort TubeLowerLimitOffset { get; set; }
        public ushort BaseCtrlPoint { get; set; }
        public ushort BaseWarmPoint { get; set; }
        public ushort DutyCycleSet { get; set; }
        public ushort CmrLedIntensity { get; set; }
        public ushort PotDiffX { get; set; }
        public ushort PotDiffY { get; set; }
        public ushort PotSum { get; set; }
        public ushort SerialNumber { get; set; }
        public ushort CountDirection { get; set; }
        /// <summary>
        /// The only float value; in the word layout its 32 bits span the low half of word 8 and the
        /// high half of word 9, which pushes Reserved1 into the low half of word 9.
        /// </summary>
        public float PressureOffset { get; set; }
        public ushort Reserved1 { get; set; }
        public ushort Reserved2 { get; set; }
        public ushort Reserved3 { get; set; }

        // • Constructor
        public XdSystemParameters()
        {
        }

        // • Parse from List<string>
        public XdSystemParameters(IEnumerable<string> sysParams)
        {
            // A null sequence leaves every value at zero.
            if (sysParams != null)
            {
                // The bare catch swallows any parse failure, such as non-numeric text or a number
                // above 65535. Fields assigned before the bad entry keep their values and the rest
                // stay zero, so ["5","x","7"] gives IfmAqbXoffset 5 and everything else 0.
                try
                {
                    // Each line sets its field only if the sequence reaches that index, so a short
                    // list fills just the leading fields and entries past index 20 are ignored.
                    // Count and ElementAt run again on every line, so the sequence is enumerated
                    // many times and must yield the same items each time.
                    if (sysParams.Count() > 0) { IfmAqbXoffset = ushort.Parse(sysParams.ElementAt(0)); }
                    if (sysParams.Count() > 1) { IfmAqbYoffset = ushort.Parse(sysParams.ElementAt(1)); }
                    if (sysParams.Count() > 2) { PathErrUpperOffset = ushort.Parse(sysParams.ElementAt(2)); }
                    if (sysParams.Count() > 3) { PathErrLowerOffset = ushort.Parse(sysParams.ElementAt(3)); }
                    if (sysParams.Count() > 4) { TubeCtrlPointOffset = ushort.Parse(sysParams.ElementAt(4)); }
                    if (sysParams.Count() > 5) { TubeWarmPointOffset = ushort.Parse(sysParams.ElementAt(5)); }
                    if (sysParams.Count() > 6) { TubeUpperLimitOffset = ushort.Parse(sysParams.ElementAt(6)); }
                    if (sysParams.Count() > 7) { TubeLowerLimitOffset = ushort.Parse(sysParams.ElementAt(7)); }
                    if (sysParams.Count() > 8) { BaseCtrlPoint = ushort.Parse(sysParams.ElementAt(8)); }
                    if (sysParams.Count() > 9) { BaseWarmPoint = ushort.Parse(sysParams.ElementAt(9)); }
                    if (sysParams.Count() > 10) { DutyCycleSet = ushort.Parse(sysParams.ElementAt(10)); }
                    if (sysParams.Count() > 11) { CmrLedIntensity = ushort.Parse(sysParams.ElementAt(11)); }
                    if (sysParams.Count() > 12) { PotDiffX = ushort.Parse(sysParams.ElementAt(12)); }
                    if (sysParams.Count() > 13) { PotDiffY = ushort.Parse(sysParams.ElementAt(13)); }
                    if (sysParams.Count() > 14) { PotSum = ushort.Parse(sysParams.ElementAt(14)); }
                    if (sysParams.Count() > 15) { SerialNumber = ushort.Parse(sysParams.ElementAt(15)); }
                    if (sysParams.Count() > 16) { CountDirection = ushort.Parse(sysParams.ElementAt(16)); }
                    // Index 17 is the only entry parsed as a float, using the current culture's
                    // number format, while all other entries must be whole numbers.
                    if (sysParams.Count() > 17) { PressureOffset = float.Parse(sysParams.ElementAt(17)); }
                    if (sysParams.Count() > 18) { Reserved1 = ushort.Parse(sysParams.ElementAt(18)); }
                    if (sysParams.Count() > 19) { Reserved2 = ushort.Parse(sysParams.ElementAt(19)); }
                    if (sysParams.Count() > 20) { Reserved3 = ushort.Parse(sysParams.ElementAt(20)); }
                }
                catch { }
            }
        }

        // • Convert from UInt32 to XdSystemParameters(class)
        public static XdSystemParameters FromUInt32Array(RepeatedField<UInt32> arr)
        {
            // Stays null, and is returned as null, when arr is null.
            XdSystemParameters result = null;

            if (arr != null)
            {
                result = new XdSystemParameters();

                // An empty field returns an all-zero object; a non-empty field is read at indices
                // 0 through 10, so it needs eleven words.
                if (arr.Count > 0)
                {
                    // Shifting right by 16 takes a word's high half and masking with 0xFFFF takes
                    // its low half, so word 0x00010002 gives IfmAqbXoffset 1 and IfmAqbYoffset 2.
                    result.IfmAqbXoffset = (ushort)((arr[0] >> 16) & 0xFFFF);
                    result.IfmAqbYoffset = (ushort)((arr[0] >> 0) & 0xFFFF);

                    result.PathErrUpperOffset = (ushort)((arr[1] >> 16) & 0xFFFF);
                    result.PathErrLowerOffset = (ushort)((arr[1] >> 0) & 0xFFFF);

                    result.TubeCtrlPointOffset = (ushort)((arr[2] >> 16) & 0xFFFF);
                    result.TubeWarmPointOffset = (ushort)((arr[2] >> 0) & 0xFFFF);

                    result.TubeUpperLimitOffset = (ushort)((arr[3] >> 16) & 0xFFFF);
                    result.TubeLowerLimitOffset = (ushort)((arr[3] >> 0) & 0xFFFF);

                    result.BaseCtrlPoint = (ushort)((arr[4] >> 16) & 0xFFFF);
                    result.BaseWarmPoint = (ushort)((arr[4] >> 0) & 0xFFFF);

                    result.DutyCycleSet = (ushort)((arr[5] >> 16) & 0xFFFF);
                    result.CmrLedIntensity = (ushort)((arr[5] >> 0) & 0xFFFF);

                    result.PotDiffX = (ushort)((arr[6] >> 16) & 0xFFFF);
                    result.PotDiffY = (ushort)((arr[6] >> 0) & 0xFFFF);

                    result.PotSum = (ushort)((arr[7] >> 16) & 0xFFFF);
                    result.SerialNumber = (ushort)((arr[7] >> 0) & 0xFFFF);

                    result.CountDirection = (ushort)((arr[8] >> 16) & 0xFFFF);

                    // The float's four bytes are rebuilt from the low half of word 8 followed by
                    // the high half of word 9, each half turned into bytes in the machine's byte
                    // order, mirroring how ToUInt32Array splits it.
                    byte[] bt1 = BitConverter.GetBytes((ushort)((arr[8] >> 0) & 0xFFFF));
                    byte[] bt2 = BitConverter.GetBytes((ushort)((arr[9] >> 16) & 0xFFFF));
                    // On a little-endian machine, 1.0f (bits 0x3F800000) arrives as low half
                    // 0x0000 of word 8 and high half 0x3F80 of word 9, and the bytes 00 00 80 3F
                    // read back as 1.0.
                    result.PressureOffset = BitConverter.ToSingle(new byte[] { bt1[0], bt1[1], bt2[0], bt2[1] }, 0);

                    // Reserved1 follows the float's second half, so it comes from word 9 rather
                    // than word 8.
                    result.Reserved1 = (ushort)((arr[9] >> 0) & 0xFFFF);

                    result.Reserved2 = (ushort)((arr[10] >> 16) & 0xFFFF);
                    result.Reserved3 = (ushort)((arr[10] >> 0) & 0xFFFF);
                }
            }

            return result;
        }

        // • Convert from XdSystemParameters(class) to UInt32[] 
        public UInt32[] ToUInt32Array()
        {
            // BitConverter returns the float's bytes in machine order; front takes bytes 0 and 1
            // and back takes bytes 2 and 3, so FromUInt32Array, which reassembles front then back,
            // restores the same four bytes.
            byte[] fconverter = BitConverter.GetBytes(this.PressureOffset);
            ushort front     = BitConverter.ToUInt16(new byte[] { fconverter[0], fconverter[1] }, 0);
            ushort back      = BitConverter.ToUInt16(new byte[] { fconverter[2], fconverter[3] }, 0);

            // Builds exactly eleven words in the layout FromUInt32Array reads, with the first
            // value of each pair shifted into the high 16 bits and the second OR-ed into the low
            // 16. Word 8 ends with front and word 9 starts with back; for example PotSum 3 with
            // SerialNumber 4 gives word 7 = 0x00030004 = 196612.
            return new UInt32[]
            {
                 (((UInt32)(this.IfmAqbXoffset)) << 16) |
                 (((UInt32)(this.IfmAqbYoffset)) << 0),

                 (((UInt32)(this.PathErrUpperOffset)) << 16) |
                 (((UInt32)(this.PathErrLowerOffset)) << 0),

                 (((UInt32)(this.TubeCtrlPointOffset)) << 16) |
                 (((UInt32)(this.TubeWarmPointOffset)) << 0),

                 (((UInt32)(this.TubeUpperLimitOffset)) << 16) |
                 (((UInt32)(this.TubeLowerLimitOffset)) << 0),

                 (((UInt32)(this.BaseCtrlPoint)) << 16) |
                 (((UInt32)(this.BaseWarmPoint)) << 0),

                 (((UInt32)(this.DutyCycleSet)) << 16) |
                 (((UInt32)(this.CmrLedIntensity)) << 0),

                 (((UInt32)(this.PotDiffX)) << 16) |
                 (((UInt32)(this.PotDiffY)) << 0),

                 (((UInt32)(this.PotSum)) << 16) |
                 (((UInt32)(this.SerialNumber)) << 0),

                 (((UInt32)(this.CountDirection)) << 16) |
                 (((UInt32)(front)) << 0),

                 (((UInt32)(back)) << 16) |
                 (((UInt32)(this.Reserved1)) << 0),

                 (((UInt32)(this.Reserved2)) << 16) |
                 (((UInt32)(this.Reserved3)) << 0),
            };
        }

        // • Convert XdSystemParameters(class) to string
        public string ToStringLines()
        {
            // Emits all twenty-one values in the string constructor's index order, separated by
            // CRLF with no trailing line break. Numbers are formatted with the current culture, so
            // PressureOffset round-trips only when parsed under the same culture.
            return this.IfmAqbXoffset.ToString() + "\r\n" +
                   this.IfmAqbYoffset.ToString() + "\r\n" +
                   this.PathErrUpperOffset.ToString() + "\r\n" +
                   this.PathErrLowerOffset.ToString() + "\r\n" +
                   this.TubeCtrlPointOffset.ToString() + "\r\n" +
                   this.TubeWarmPointOffset.ToString() + "\r\n" +
                   this.TubeUpperLimitOffset.ToString() + "\r\n" +
                   this.TubeLowerLimitOffset.ToString() + "\r\n" +
                   this.BaseCtrlPoint.ToString() + "\r\n" +
                   this.BaseWarmPoint.ToString() + "\r\n" +
                   this.DutyCycleSet.ToString() + "\r\n" +
                   this.CmrLedIntensity.ToString() + "\r\n" +
                   this.PotDiffX.ToString() + "\r\n" +
                   this.PotDiffY.ToString() + "\r\n" +
                   this.PotSum.ToString() + "\r\n" +
                   this.SerialNumber.ToString() + "\r\n" +
                   this.CountDirection.ToString() + "\r\n" +
                   this.PressureOffset.ToString() + "\r\n" +
                   this.Reserved1.ToString() + "\r\n" +
                   this.Reserved2.ToString() + "\r\n" +
                   this.Reserved3.ToString();
        }

        /// <summary>
        /// Gives the same values in the same order as ToStringLines, joined by commas on a single
        /// line.
        /// </summary>
        public override string ToString()
        {
            return this.IfmAqbXoffset.ToString() + "," +
                   this.IfmAqbYoffset.ToString() + "," +
                   this.PathErrUpperOffset.ToString() + "," +
                   this.PathErrLowerOffset.ToString() + "," +
                   this.TubeCtrlPointOffset.ToString() + "," +
                   this.TubeWarmPointOffset.ToString() + "," +
                   this.TubeUpperLimitOffset.ToString() + "," +
                   this.TubeLowerLimitOffset.ToString() + "," +
                   this.BaseCtrlPoint.ToString() + "," +
                   this.BaseWarmPoint.ToString() + "," +
                   this.DutyCycleSet.ToString() + "," +
                   this.CmrLedIntensity.ToString() + "," +
                   this.PotDiffX.ToString() + "," +
                   this.PotDiffY.ToString() + "," +
                   this.PotSum.ToString() + "," +
                   this.SerialNumber.ToString() + "," +
                   this.CountDirection.ToString() + "," +
                   this.PressureOffset.ToString() + "," +
                   this.Reserved1.ToString() + "," +
                   this.Reserved2.ToString() + "," +
                   this.Reserved3.ToString();
        }
    }
}
