/*
 * Converts an 89-byte memory record between a byte array and a tree of typed objects. Set slices
 * the array at fixed offsets into flag bytes, 2- and 4-byte numeric fields and a 24-byte tag. Get
 * passes the same values, in the same order, to Database.GetByteArrayFromNumericDatas to write
 * them back. Each flag byte is an Address subclass whose properties read and write bit groups
 * inside its one stored byte, using a static table that maps a mask to its shift and largest
 * value. Per-mode categories bundle a flag byte with value holders and expose them through small
 * interfaces, so callers can handle any mode that has a given setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace ADMS19
{
    /// <summary>
    /// The parameterless constructor creates every property non-null, and both Set and Get
    /// dereference all of them, so replacing one with null makes both methods throw.
    /// </summary>
    public class BaseMemory
    {
        #region Constants

        /// <summary>
        /// Matches the span Set reads: its last field sits at startIndex + 88, so a record covers
        /// offsets 0 through 88, which is 89 bytes. Adding or moving a field means updating this
        /// constant, Set and Get together.
        /// </summary>
        public const int SIZE = 89;

        #endregion

        #region Properties

        /// <summary>
        /// Five general flag bytes at record offsets 0 to 4. Set and Get move each one as a whole
        /// byte through its mine field, so bits that no property maps still round-trip unchanged.
        /// </summary>
        public _OprFlg1 OprFlg1 { get; set; }
        public _OprFlg2 OprFlg2 { get; set; }
        public _OprFlg3 OprFlg3 { get; set; }
        public _OprFlg4 OprFlg4 { get; set; }
        public _OprFlg5 OprFlg5 { get; set; }
        /// <summary>
        /// One category per mode, each wrapping its own flag byte and value holders. SSB, CW, RTTY
        /// and DATA take 9 bytes each, starting at offsets 5, 14, 23 and 32. AM takes 5 bytes from
        /// offset 41 and FM 5 bytes from offset 46.
        /// </summary>
        public SsbCategory OprSsb { get; set; }
        public CwCategory OprCw { get; set; }
        public RttyCategory OprRtty { get; set; }
        public DataCategory OprData { get; set; }
        public AmCategory OprAm { get; set; }
        public FmCategory OprFm { get; set; }
        /// <summary>
        /// Single-value holders for the rest of the record: Ctcss at 51, Dcs at 52, Clar at 53 (2
        /// bytes), Freq at 55 (4 bytes), the tag at 59 to 82, FreqTx at 83 (4 bytes), and DgIdRx
        /// and DgIdTx at 87 and 88.
        /// </summary>
        public _OprCtcss OprCtcss { get; set; }
        public _OprDcs OprDcs { get; set; }
        public _OprClar OprClar { get; set; }
        public _OprFreq OprFreq { get; set; }
        public _OprFreqTag OprFreqTag { get; set; }
        public _OprFreqTx OprFreqTx { get; set; }
        public _OprDgIdRx OprDgIdRx { get; set; }
        public _OprDgIdTx OprDgIdTx { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds every sub-object fresh, so until Set is called a new instance holds zeroed
        /// numbers, cleared flag bytes and a tag filled with its padding pattern.
        /// </summary>
        public BaseMemory()
        {
            this.OprFlg1 = new _OprFlg1();
            this.OprFlg2 = new _OprFlg2();
            this.OprFlg3 = new _OprFlg3();
            this.OprFlg4 = new _OprFlg4();
            this.OprFlg5 = new _OprFlg5();
            // Each category receives the exact holder types its typed properties later cast to, so
            // the constructor parameter types enforce what the casts rely on.
            this.OprSsb = new SsbCategory(new _OprSsbFlg1(), new _OprSsbCont(), new _OprSsbNotch(), new _OprSsbWidth(), new _OprSsbShift());
            this.OprCw = new CwCategory(new _OprCwFlg1(), new _OprCwCont(), new _OprCwNotch(), new _OprCwWidth(), new _OprCwShift());
            this.OprRtty = new RttyCategory(new _OprRttyFlg1(), new _OprRttyCont(), new _OprRttyNotch(), new _OprRttyWidth(), new _OprRttyShift());
            this.OprData = new DataCategory(new _OprDataFlg1(), new _OprDataCont(), new _OprDataNotch(), new _OprDataWidth(), new _OprDataShift());
            this.OprAm = new AmCategory(new _OprAmFlg1(), new _OprAmCont(), new _OprAmNotch());
            this.OprFm = new FmCategory(new _OprFmFlg1(), new _OprFmRptFreq(), new _OprAmNotch());
            this.OprCtcss = new _OprCtcss();
            this.OprDcs = new _OprDcs();
            this.OprClar = new _OprClar();
            this.OprFreq = new _OprFreq();
            this.OprFreqTag = new _OprFreqTag();
            this.OprFreqTx = new _OprFreqTx();
            this.OprDgIdRx = new _OprDgIdRx();
            this.OprDgIdTx = new _OprDgIdTx();
        }

        /// <summary>
        /// Copies each public instance property of other by assignment. Every property here has a
        /// class type, so the new object and other end up holding the same sub-objects, and a
        /// change made through one is seen through the other. If other is null, reflection's
        /// GetValue throws TargetException, which Parallel.ForEach rethrows inside an
        /// AggregateException.
        /// </summary>
        public BaseMemory(BaseMemory other)
        {
            // Each iteration writes a different property, so the order in which the parallel loop
            // runs them does not change the result.
            Parallel.ForEach(ALL_PROPERTIES, property =>
            {
                // A property that lacks a getter or a setter is skipped rather than causing an
                // exception.
                if (property.CanWrite == false ||
                    property.CanRead == false)
                { return; }

                property.SetValue(this, property.GetValue(other));
            });
        }

        #endregion

        #region Methods
        /// <summary>
        /// 從提供的陣列讀出值並全數存入物件中
        /// </summary>
        /// <param name="inputArr">來源陣列</param>
        /// <param name="startIndex">起始位置</param>
        public void Set(byte[] inputArr,int startIndex)
        {
            // The offsets below are relative to startIndex, so the record can sit anywhere in a
            // larger buffer; inputArr must hold at least startIndex + SIZE bytes.
            var offset = startIndex;
            // There is one action per field, and each writes a different object or property, so no
            // two actions share state and they may run in any order. Flag bytes are stored raw
            // into mine, which bypasses the per-bit clamping of the bit-field setters. Two-byte
            // fields are cut to ushort and the four ShiftFreq fields to short, so if the
            // conversion yields 0xFF9C the shift reads as -100. The tag uses Skip and Take, which
            // return fewer bytes instead of throwing when the array is short, and its setter pads
            // the rest.
            var method = new List<Action>() {

            () => OprFlg1.mine = (inputArr[offset]),
            () => OprFlg2.mine = (inputArr[offset + 1]),
            () => OprFlg3.mine = (inputArr[offset + 2]),
            () => OprFlg4.mine = (inputArr[offset + 3]),
            () => OprFlg5.mine = (inputArr[offset + 4]),
            () => OprSsb.OprFlg1.mine = (inputArr[offset + 5]),
            () => OprSsb.ContFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 6, 2),
            () => OprSsb.NotchFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 8, 2),
            () => OprSsb.WidthFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 10, 2),
            () => OprSsb.ShiftFreq = (short)BigEndianBinaryToUInt32(inputArr, offset + 12, 2),
            () => OprCw.OprFlg1.mine = (inputArr[offset + 14]),
            () => OprCw.ContFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 15, 2),
            () => OprCw.NotchFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 17, 2),
            () => OprCw.WidthFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 19, 2),
            () => OprCw.ShiftFreq = (short)BigEndianBinaryToUInt32(inputArr, offset + 21, 2),
            () => OprRtty.OprFlg1.mine = (inputArr[offset + 23]),
            () => OprRtty.ContFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 24, 2),
            () => OprRtty.NotchFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 26, 2),
            () => OprRtty.WidthFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 28, 2),
            () => OprRtty.ShiftFreq = (short)BigEndianBinaryToUInt32(inputArr, offset + 30, 2),
            () => OprData.OprFlg1.mine = (inputArr[offset + 32]),
            () => OprData.ContFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 33, 2),
            () => OprData.NotchFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 35, 2),
            () => OprData.WidthFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 37, 2),
            () => OprData.ShiftFreq = (short)BigEndianBinaryToUInt32(inputArr, offset + 39, 2),
            () => OprAm.OprFlg1.mine = (inputArr[offset + 41]),
            () => OprAm.ContFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 42, 2),
            () => OprAm.NotchFreq = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 44, 2),
            () => OprFm.OprFlg1.mine = (inputArr[offset + 46]),
            () => OprFm.RptFreq = BigEndianBinaryToUInt32(inputArr, offset + 47, 4),
            () => OprCtcss.Ctcss = (inputArr[offset + 51]),
            () => OprDcs.Dcs = (inputArr[offset + 52]),
            () => OprClar.Clar = (ushort)BigEndianBinaryToUInt32(inputArr, offset + 53, 2),
            () => OprFreq.Freq = BigEndianBinaryToUInt32(inputArr, offset + 55, 4),
            () => OprFreqTag.Tag = inputArr.Skip(offset + 59).Take(_OprFreqTag.TAG_LENGTH).ToArray(),
            () => OprFreqTx.FreqTx = BigEndianBinaryToUInt32(inputArr, offset + 83, 4),
            () => OprDgIdRx.DgIdRx = (inputArr[offset + 87]),
            () => OprDgIdTx.DgIdTx = (inputArr[offset + 88])
            };

            // Returns only after every action has run. An out-of-range offset makes its action
            // throw, and Parallel.ForEach rethrows such failures together as an
            // AggregateException. Other actions may already have written by then, so a failed call
            // can leave the object partly updated.
            Parallel.ForEach(method, task =>
            {
                task();
            });
        }

        /// <summary>
        /// Copies length bytes starting at offset into a new array, keeping their order, and hands
        /// that array to SerialProtocol.ConvertBigEndianBinaryToUInt32. For example, offset 6 with
        /// length 2 copies input[6] and then input[7]. Set calls this with lengths 2 and 4. Reading
        /// past the end of input throws IndexOutOfRangeException inside the copy loop, before the
        /// converter is reached.
        /// </summary>
        public static UInt32 BigEndianBinaryToUInt32(byte[] input, int offset, int length)
        {
            var bits = new byte[length];

            for (int i = 0; i < length; i++)
            {
                bits[i] = input[offset + i];
            }

            return SerialProtocol.ConvertBigEndianBinaryToUInt32(bits);
        }

        /// <summary>
        /// 物件中目前的值會全數存入提供的陣列中
        /// </summary>
        /// <param name="outputArr">要取得結果的陣列</param>
        public void Get(byte[] outputArr, int startIndex)
        {
            // The values are listed in the same sequence Set reads them, and once boxed they keep
            // their declared types: byte for flag and single-byte fields, UInt16, Int16 for the
            // shift fields, UInt32 for 4-byte fields, and the tag's byte array. This list must
            // stay in step with the offsets in Set.
            var numericArgs = new object[] { OprFlg1.mine, OprFlg2.mine, OprFlg3.mine, OprFlg4.mine, OprFlg5.mine,
                OprSsb.OprFlg1.mine, OprSsb.ContFreq, OprSsb.NotchFreq, OprSsb.WidthFreq, OprSsb.ShiftFreq,
                OprCw.OprFlg1.mine, OprCw.ContFreq, OprCw.NotchFreq, OprCw.WidthFreq, OprCw.ShiftFreq,
                OprRtty.OprFlg1.mine, OprRtty.ContFreq, OprRtty.NotchFreq, OprRtty.WidthFreq, OprRtty.ShiftFreq,
                OprData.OprFlg1.mine, OprData.ContFreq, OprData.NotchFreq, OprData.WidthFreq, OprData.ShiftFreq,
                OprAm.OprFlg1.mine, OprAm.ContFreq, OprAm.NotchFreq, OprFm.OprFlg1.mine, OprFm.RptFreq,
                OprCtcss.Ctcss, OprDcs.Dcs, OprClar.Clar, OprFreq.Freq, OprFreqTag.Tag,OprFreqTx.FreqTx,
                OprDgIdRx.DgIdRx, OprDgIdTx.DgIdTx};

            // The numeric values were boxed when the array above was built, so the writer sees a
            // snapshot of them. The tag, however, is passed as the holder's own array, not a copy.
            Database.GetByteArrayFromNumericDatas(outputArr, startIndex, numericArgs);
        }

        #endregion

        #region Fields
        /// <summary>
        /// Public instance properties of BaseMemory, fetched once for the copy constructor. The
        /// static initializer runs before the first instance is created, so the field is ready even
        /// though it is declared below the constructors.
        /// </summary>
        private static System.Reflection.PropertyInfo[] ALL_PROPERTIES = typeof(BaseMemory).GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
        #endregion

        #region Inner Classes

        /// <summary>
        /// Base for every holder. Subclasses that pack several settings into one byte keep that
        /// byte in mine and use the protected bit helpers. Single-value subclasses keep their value
        /// in a property and do not use mine.
        /// </summary>
        public class Address
        {
            /// <summary>
            /// The raw byte that Set fills and Get reads for flag holders. Bit-field properties are
            /// views onto it, so changing a property changes this byte, and the reverse.
            /// </summary>
            public byte mine;

            /// <summary>
            /// Rows are indexed by a mask. The highest row the initializer writes is 254 (width 7,
            /// shift 1: 127 &lt;&lt; 1), so the table needs at least 255 rows. Row 0, and any mask
            /// that is not one unbroken run of 1 to 7 set bits, keeps (0, 0).
            /// </summary>
            protected static readonly byte[,] shiftTimeAndNumArr = new byte[(8).Power() - 1, 2];//index 0為需要左邊偏移幾次,index 1為解碼後要幾bit , 1111 1111為7bit,故結果為(8).Power()-1

            /// <summary>
            /// The static constructor fills the table before any Address member runs, so the bit
            /// helpers can read it without further checks.
            /// </summary>
            static Address()
            {
                InitializeShiftTimeAndNumArr();
            }

            /// <summary>
            /// Walks every mask made of one unbroken run of set bits. For each mask it records how
            /// far its lowest bit sits from bit 0 and the largest value the run can hold. Each
            /// (width, shift) pair gives a distinct mask, so no row is written twice.
            /// </summary>
            private static void InitializeShiftTimeAndNumArr()
            {
                // Holds the run of width ones at the bottom of the byte: 1, 3, 7 and so on, up to
                // 127 for width 7.
                byte maxValue = 1;

                // Covers widths 1 through 7; a full-byte mask of width 8 is never recorded, so
                // 0xFF gets no entry.
                for (byte width = 1; width < 8; width++)
                {
                    // The bound `8 - width` also allows one position past the top of the byte.
                    // There the shifted value is at least 0x100, so it writes a row that no byte
                    // mask can index.
                    for (byte shift = 0; shift <= (8 - width); shift++)
                    {
                        // Example: width 2 with shift 5 gives maxValue 3 and index 3 << 5 = 96
                        // (0b0110_0000), so that row stores shift 5 and maximum 3.
                        shiftTimeAndNumArr[(maxValue << shift), 0] = shift;
                        shiftTimeAndNumArr[(maxValue << shift), 1] = maxValue;
                    }
                    // Appends one more set bit to maxValue, turning 3 (0b11) into 7 (0b111) for
                    // the next width.
                    maxValue <<= 1;
                    maxValue |= 1;
                }
            }

            /// <summary>
            /// Returns how far to shift the masked bits right to bring them to bit 0; for a mask
            /// with no table entry this is 0.
            /// </summary>
            protected byte GetShiftTimes(byte targetBit)
            {
                return shiftTimeAndNumArr[targetBit, 0];
            }

            /// <summary>
            /// Isolates the mask's bits in mine and shifts them down. Example: mine 0b1101_0110
            /// with mask 0b0110_0000 keeps 0b0100_0000, and shifting right by 5 gives 2.
            /// </summary>
            protected byte GetBitData(byte targetBit)
            {
                byte shiftTime = GetShiftTimes(targetBit);

                return (byte)((this.mine & targetBit) >> shiftTime);
            }

            /// <summary>
            /// Replaces only the masked bits of mine and leaves every other bit as it was.
            /// </summary>
            protected void SetBitData(byte targetBit, byte value)
            {
                byte shiftTime = GetShiftTimes(targetBit);
                byte maxValue = shiftTimeAndNumArr[targetBit, 1];
                // Values above the field's capacity are clamped, not truncated: writing 5 into a
                // 2-bit field stores 3. For a mask without a table entry the maximum is 0, so any
                // write clears those bits.
                value = (value <= maxValue) ? value : maxValue;

                // Moves the value up to the mask's position; after clamping it cannot reach bits
                // outside the mask.
                value <<= shiftTime;

                // Clears the mask's bits first and then ORs in the value. Continuing the example
                // above, setting the 2-bit field at shift 5 to 1 on 0b1101_0110 gives 0b1011_0110.
                mine = (byte)((mine & (~targetBit)) | value);
            }

            /// <summary>
            /// Resets each writable public property of the runtime type, so a subclass's own
            /// properties are covered without the subclass having to list them.
            /// </summary>
            public Address()
            {
                InitializeProperties();
            }

            /// <summary>
            /// Runs from the base constructor, after the subclass's field initializers but before
            /// its constructor body, so a subclass body can override these defaults.
            /// </summary>
            private void InitializeProperties()
            {
                // Writes go through each property's setter. For bit-field properties that means
                // SetBitData with 0, which clears that property's bits in mine.
                foreach (var property in GetType().GetProperties(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Where(p => p.CanWrite))
                {
                    if (property.PropertyType == typeof(string))
                    {
                        // Strings start as empty rather than null.
                        property.SetValue(this, "");
                    }
                    else if (property.PropertyType.IsValueType)
                    {
                        // Value types get their default, for example 0 for the byte, UInt16 and
                        // UInt32 properties.
                        property.SetValue(this, Activator.CreateInstance(property.PropertyType));
                    }
                    else if (property.PropertyType.IsArray)
                    {
                        // Arrays start empty; for _OprFreqTag the Tag setter turns this empty
                        // array into a full padded tag.
                        property.SetValue(this, Array.CreateInstance(property.PropertyType.GetElementType(), 0));
                    }
                    else
                    {
                        // Any other reference type is left null.
                        property.SetValue(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Layout of the first general flag byte: a 1-bit field in bit 7, a 2-bit field in bits 6
        /// to 5 (values 0 to 3), and a 5-bit field in bits 4 to 0 (values 0 to 31).
        /// </summary>
        public class _OprFlg1 : Address
        {
            private const byte TAG_BIT = 0b1000_0000;
            private const byte IPO_BIT = 0b0110_0000;
            private const byte WAVE_BIT = 0b0001_1111;

            public byte Tag { get { return this.GetBitData(TAG_BIT); } set { this.SetBitData(TAG_BIT, value); } }
            public byte Ipo { get { return this.GetBitData(IPO_BIT); } set { this.SetBitData(IPO_BIT, value); } }
            public byte Wave { get { return this.GetBitData(WAVE_BIT); } set { this.SetBitData(WAVE_BIT, value); } }
        }

        /// <summary>
        /// Five 1-bit fields in bits 7, 6, 5, 2 and 0. Bits 4, 3 and 1 have no property and keep
        /// whatever Set loaded.
        /// </summary>
        public class _OprFlg2 : Address
        {
            private const byte S_DX_BIT = 0b1000_0000;
            private const byte DIGI_NAR_BIT = 0b0100_0000;
            private const byte ATT_BIT = 0b0010_0000;
            private const byte TUNER_BIT = 0b0000_0100;
            private const byte ANT_BIT = 0b0000_0001;

            public byte SDx { get { return this.GetBitData(S_DX_BIT); } set { this.SetBitData(S_DX_BIT, value); } }
            public byte DigiNar { get { return this.GetBitData(DIGI_NAR_BIT); } set { this.SetBitData(DIGI_NAR_BIT, value); } }
            public byte Att { get { return this.GetBitData(ATT_BIT); } set { this.SetBitData(ATT_BIT, value); } }
            public byte Tuner { get { return this.GetBitData(TUNER_BIT); } set { this.SetBitData(TUNER_BIT, value); } }
            public byte Ant { get { return this.GetBitData(ANT_BIT); } set { this.SetBitData(ANT_BIT, value); } }
        }

        /// <summary>
        /// A 2-bit field in bits 7 to 6 and a 4-bit field in bits 3 to 0 (values 0 to 15); bits 5
        /// and 4 have no property.
        /// </summary>
        public class _OprFlg3 : Address
        {
            private const byte RPT_BIT = 0b1100_0000;
            private const byte DNR_BIT = 0b0000_1111;

            public byte Rpt { get { return this.GetBitData(RPT_BIT); } set { this.SetBitData(RPT_BIT, value); } }
            public byte Dnr { get { return this.GetBitData(DNR_BIT); } set { this.SetBitData(DNR_BIT, value); } }
        }

        /// <summary>
        /// Five 1-bit fields in bits 7 to 3 and a 3-bit field in bits 2 to 0 that holds 0 to 7.
        /// </summary>
        public class _OprFlg4 : Address
        {
            private const byte SSB_NAR_BIT = 0b1000_0000;
            private const byte CW_NAR_BIT = 0b0100_0000;
            private const byte RTTY_NAR_BIT = 0b0010_0000;
            private const byte PKT_NAR_BIT = 0b0001_0000;
            private const byte SPLIT_BIT = 0b0000_1000;
            private const byte TONE_BIT = 0b0000_0111;

            public byte SsbNar { get { return this.GetBitData(SSB_NAR_BIT); } set { this.SetBitData(SSB_NAR_BIT, value); } }
            public byte CwNar { get { return this.GetBitData(CW_NAR_BIT); } set { this.SetBitData(CW_NAR_BIT, value); } }
            public byte RttyNar { get { return this.GetBitData(RTTY_NAR_BIT); } set { this.SetBitData(RTTY_NAR_BIT, value); } }
            public byte PktNar { get { return this.GetBitData(PKT_NAR_BIT); } set { this.SetBitData(PKT_NAR_BIT, value); } }
            public byte Split { get { return this.GetBitData(SPLIT_BIT); } set { this.SetBitData(SPLIT_BIT, value); } }
            public byte Tone { get { return this.GetBitData(TONE_BIT); } set { this.SetBitData(TONE_BIT, value); } }
        }

        /// <summary>
        /// Only the low nibble is mapped, holding 0 to 15; the upper four bits pass through Set and
        /// Get untouched.
        /// </summary>
        public class _OprFlg5 : Address
        {
            private const byte NB_BIT = 0b0000_1111;

            public byte Nb { get { return this.GetBitData(NB_BIT); } set { this.SetBitData(NB_BIT, value); } }
        }

        /// <summary>
        /// Common storage for a mode's holders. The slots start null and each subclass constructor
        /// fills just the ones it uses, so a getter for an unfilled slot returns null.
        /// </summary>
        public class MemoryCategory
        {
            protected Address oprFlg1;
            protected Address oprCont;
            protected Address oprNotch;
            protected Address oprWidth;
            protected Address oprShift;
            /// <summary>
            /// Filled only by FmCategory; every other category leaves it null.
            /// </summary>
            protected Address oprRptFreq;

            public Address OprFlg1 { get { return oprFlg1; } }
            public Address OprCont { get { return oprCont; } }
            public Address OprNotch { get { return oprNotch; } }
            public Address OprWidth { get { return oprWidth; } }
            public Address OprShift { get { return oprShift; } }
            public Address OprRptFreq { get { return oprRptFreq; } }

            /// <summary>
            /// Explicitly nulls every slot, which matches the field defaults. Subclass constructor
            /// bodies run after this and overwrite the slots they need.
            /// </summary>
            public MemoryCategory()
            {
                oprFlg1 = null;
                oprCont = null;
                oprNotch = null;
                oprWidth = null;
                oprShift = null;
                oprRptFreq = null;
            }
        }

        /// <summary>
        /// The constructor's parameter types guarantee that each cast in the properties below
        /// succeeds. The flag properties forward to bit fields in the mode's own flag byte, and the
        /// frequency properties forward to the value holders.
        /// </summary>
        public class SsbCategory : MemoryCategory,
            IHaveNotch, IHaveCont, IHaveAgc, IHaveBkIn, IHaveDnf, IHaveContFreq, IHaveNotchFreq, IHaveWidthFreq, IHaveShiftFreq
        {
            public SsbCategory(_OprSsbFlg1 oprFlg1, _OprSsbCont oprCont, _OprSsbNotch oprNotch, _OprSsbWidth oprWidth, _OprSsbShift oprShift)
            {
                this.oprFlg1 = oprFlg1;
                this.oprCont = oprCont;
                this.oprNotch = oprNotch;
                this.oprWidth = oprWidth;
                this.oprShift = oprShift;
            }

            public byte Notch { get { return ((_OprSsbFlg1)this.oprFlg1).SsbNotch; } set { ((_OprSsbFlg1)this.oprFlg1).SsbNotch = value; } }
            public byte Cont { get { return ((_OprSsbFlg1)this.oprFlg1).SsbCont; } set { ((_OprSsbFlg1)this.oprFlg1).SsbCont = value; } }
            public byte Agc { get { return ((_OprSsbFlg1)this.oprFlg1).SsbAgc; } set { ((_OprSsbFlg1)this.oprFlg1).SsbAgc = value; } }
            public byte BkIn { get { return ((_OprSsbFlg1)this.oprFlg1).SsbBkIn; } set { ((_OprSsbFlg1)this.oprFlg1).SsbBkIn = value; } }
            public byte Dnf { get { return ((_OprSsbFlg1)this.oprFlg1).SsbDnf; } set { ((_OprSsbFlg1)this.oprFlg1).SsbDnf = value; } }

            public UInt16 NotchFreq { get { return ((_OprSsbNotch)this.oprNotch).SsbNotchFreq; } set { ((_OprSsbNotch)this.oprNotch).SsbNotchFreq = value; } }
            public UInt16 ContFreq { get { return ((_OprSsbCont)this.oprCont).SsbContFreq; } set { ((_OprSsbCont)this.oprCont).SsbContFreq = value; } }
            public UInt16 WidthFreq { get { return ((_OprSsbWidth)this.oprWidth).SsbWidthFreq; } set { ((_OprSsbWidth)this.oprWidth).SsbWidthFreq = value; } }
            /// <summary>
            /// Stored unsigned and exposed signed: in an unchecked context the casts reinterpret
            /// the 16 bits, so setting -100 stores 65436 and reading it back gives -100 again.
            /// </summary>
            public Int16 ShiftFreq { get { return (Int16)((_OprSsbShift)this.oprShift).SsbShiftFreq; } set { ((_OprSsbShift)this.oprShift).SsbShiftFreq = (UInt16)value; } }

        }

        /// <summary>
        /// Same shape as SsbCategory plus Apf; CW's flag byte is the only mode flag byte with a
        /// field in bit 5.
        /// </summary>
        public class CwCategory : MemoryCategory,
            IHaveNotch, IHaveCont, IHaveAgc, IHaveBkIn, IHaveDnf, IHaveContFreq, IHaveNotchFreq, IHaveWidthFreq, IHaveShiftFreq, IHaveApf
        {
            public CwCategory(_OprCwFlg1 oprFlg1, _OprCwCont oprCont, _OprCwNotch oprNotch, _OprCwWidth oprWidth, _OprCwShift oprShift)
            {
                this.oprFlg1 = oprFlg1;
                this.oprCont = oprCont;
                this.oprNotch = oprNotch;
                this.oprWidth = oprWidth;
                this.oprShift = oprShift;
            }

            public byte Notch { get { return ((_OprCwFlg1)this.oprFlg1).CwNotch; } set { ((_OprCwFlg1)this.oprFlg1).CwNotch = value; } }
            public byte Cont { get { return ((_OprCwFlg1)this.oprFlg1).CwCont; } set { ((_OprCwFlg1)this.oprFlg1).CwCont = value; } }
            public byte Agc { get { return ((_OprCwFlg1)this.oprFlg1).CwAgc; } set { ((_OprCwFlg1)this.oprFlg1).CwAgc = value; } }
            public byte Apf { get { return ((_OprCwFlg1)this.oprFlg1).CwApf; } set { ((_OprCwFlg1)this.oprFlg1).CwApf = value; } }
            public byte BkIn { get { return ((_OprCwFlg1)this.oprFlg1).CwBkIn; } set { ((_OprCwFlg1)this.oprFlg1).CwBkIn = value; } }
            public byte Dnf { get { return ((_OprCwFlg1)this.oprFlg1).CwDnf; } set { ((_OprCwFlg1)this.oprFlg1).CwDnf = value; } }

            public UInt16 NotchFreq { get { return ((_OprCwNotch)this.oprNotch).CwNotchFreq; } set { ((_OprCwNotch)this.oprNotch).CwNotchFreq = value; } }
            public UInt16 ContFreq { get { return ((_OprCwCont)this.oprCont).CwContFreq; } set { ((_OprCwCont)this.oprCont).CwContFreq = value; } }
            public UInt16 WidthFreq { get { return ((_OprCwWidth)this.oprWidth).CwWidthFreq; } set { ((_OprCwWidth)this.oprWidth).CwWidthFreq = value; } }
            public Int16 ShiftFreq { get { return (Int16)((_OprCwShift)this.oprShift).CwShiftFreq; } set { ((_OprCwShift)this.oprShift).CwShiftFreq = (UInt16)value; } }
        }

        /// <summary>
        /// Like SsbCategory but without BkIn; its flag byte leaves bits 5 and 1 unmapped.
        /// </summary>
        public class RttyCategory : MemoryCategory,
            IHaveNotch, IHaveCont, IHaveAgc, IHaveDnf, IHaveContFreq, IHaveNotchFreq, IHaveWidthFreq, IHaveShiftFreq
        {
            public RttyCategory(_OprRttyFlg1 oprFlg1, _OprRttyCont oprCont, _OprRttyNotch oprNotch, _OprRttyWidth oprWidth, _OprRttyShift oprShift)
            {
                this.oprFlg1 = oprFlg1;
                this.oprCont = oprCont;
                this.oprNotch = oprNotch;
                this.oprWidth = oprWidth;
                this.oprShift = oprShift;
            }

            public byte Notch { get { return ((_OprRttyFlg1)this.oprFlg1).RttyNotch; } set { ((_OprRttyFlg1)this.oprFlg1).RttyNotch = value; } }
            public byte Cont { get { return ((_OprRttyFlg1)this.oprFlg1).RttyCont; } set { ((_OprRttyFlg1)this.oprFlg1).RttyCont = value; } }
            public byte Agc { get { return ((_OprRttyFlg1)this.oprFlg1).RttyAgc; } set { ((_OprRttyFlg1)this.oprFlg1).RttyAgc = value; } }
            public byte Dnf { get { return ((_OprRttyFlg1)this.oprFlg1).RttyDnf; } set { ((_OprRttyFlg1)this.oprFlg1).RttyDnf = value; } }

            public UInt16 NotchFreq { get { return ((_OprRttyNotch)this.oprNotch).RttyNotchFreq; } set { ((_OprRttyNotch)this.oprNotch).RttyNotchFreq = value; } }
            public UInt16 ContFreq { get { return ((_OprRttyCont)this.oprCont).RttyContFreq; } set { ((_OprRttyCont)this.oprCont).RttyContFreq = value; } }
            public UInt16 WidthFreq { get { return ((_OprRttyWidth)this.oprWidth).RttyWidthFreq; } set { ((_OprRttyWidth)this.oprWidth).RttyWidthFreq = value; } }
            public Int16 ShiftFreq { get { return (Int16)((_OprRttyShift)this.oprShift).RttyShiftFreq; } set { ((_OprRttyShift)this.oprShift).RttyShiftFreq = (UInt16)value; } }
        }

        /// <summary>
        /// Same layout and interfaces as RttyCategory, over its own DATA holder types.
        /// </summary>
        public class DataCategory : MemoryCategory,
            IHaveNotch, IHaveCont, IHaveAgc, IHaveDnf, IHaveContFreq, IHaveNotchFreq, IHaveWidthFreq, IHaveShiftFreq
        {
            public DataCategory(_OprDataFlg1 oprFlg1, _OprDataCont oprCont, _OprDataNotch oprNotch, _OprDataWidth oprWidth, _OprDataShift oprShift)
            {
                this.oprFlg1 = oprFlg1;
                this.oprCont = oprCont;
                this.oprNotch = oprNotch;
                this.oprWidth = oprWidth;
                this.oprShift = oprShift;
            }

            public byte Notch { get { return ((_OprDataFlg1)this.oprFlg1).DataNotch; } set { ((_OprDataFlg1)this.oprFlg1).DataNotch = value; } }
            public byte Cont { get { return ((_OprDataFlg1)this.oprFlg1).DataCont; } set { ((_OprDataFlg1)this.oprFlg1).DataCont = value; } }
            public byte Agc { get { return ((_OprDataFlg1)this.oprFlg1).DataAgc; } set { ((_OprDataFlg1)this.oprFlg1).DataAgc = value; } }
            public byte Dnf { get { return ((_OprDataFlg1)this.oprFlg1).DataDnf; } set { ((_OprDataFlg1)this.oprFlg1).DataDnf = value; } }

            public UInt16 NotchFreq { get { return ((_OprDataNotch)this.oprNotch).DataNotchFreq; } set { ((_OprDataNotch)this.oprNotch).DataNotchFreq = value; } }
            public UInt16 ContFreq { get { return ((_OprDataCont)this.oprCont).DataContFreq; } set { ((_OprDataCont)this.oprCont).DataContFreq = value; } }
            public UInt16 WidthFreq { get { return ((_OprDataWidth)this.oprWidth).DataWidthFreq; } set { ((_OprDataWidth)this.oprWidth).DataWidthFreq = value; } }
            public Int16 ShiftFreq { get { return (Int16)((_OprDataShift)this.oprShift).DataShiftFreq; } set { ((_OprDataShift)this.oprShift).DataShiftFreq = (UInt16)value; } }
        }

        /// <summary>
        /// AM has no width or shift holders, so its OprWidth and OprShift getters return null and
        /// it does not implement the width and shift interfaces.
        /// </summary>
        public class AmCategory : MemoryCategory,
            IHaveNotch, IHaveCont, IHaveAgc, IHaveDnf, IHaveContFreq, IHaveNotchFreq, IHaveBkIn
        {
            public AmCategory(_OprAmFlg1 oprFlg1, _OprAmCont oprCont, _OprAmNotch oprNotch)
            {
                this.oprFlg1 = oprFlg1;
                this.oprCont = oprCont;
                this.oprNotch = oprNotch;
            }

            public byte Notch { get { return ((_OprAmFlg1)this.oprFlg1).AmNotch; } set { ((_OprAmFlg1)this.oprFlg1).AmNotch = value; } }
            public byte Cont { get { return ((_OprAmFlg1)this.oprFlg1).AmCont; } set { ((_OprAmFlg1)this.oprFlg1).AmCont = value; } }
            public byte Agc { get { return ((_OprAmFlg1)this.oprFlg1).AmAgc; } set { ((_OprAmFlg1)this.oprFlg1).AmAgc = value; } }
            public byte Dnf { get { return ((_OprAmFlg1)this.oprFlg1).AmDnf; } set { ((_OprAmFlg1)this.oprFlg1).AmDnf = value; } }
            public byte BkIn { get { return ((_OprAmFlg1)this.oprFlg1).AmBkIn; } set { ((_OprAmFlg1)this.oprFlg1).AmBkIn = value; } }

            public UInt16 NotchFreq { get { return ((_OprAmNotch)this.oprNotch).AmNotchFreq; } set { ((_OprAmNotch)this.oprNotch).AmNotchFreq = value; } }
            public UInt16 ContFreq { get { return ((_OprAmCont)this.oprCont).AmContFreq; } set { ((_OprAmCont)this.oprCont).AmContFreq = value; } }
        }

        /// <summary>
        /// FM stores only a flag byte and a 4-byte holder. It implements neither the notch nor the
        /// cont interfaces, and its OprCont, OprNotch, OprWidth and OprShift getters return null.
        /// </summary>
        public class FmCategory : MemoryCategory,
            IHaveAgc, IHaveBkIn, IHaveRptFreq
        {
            public FmCategory(_OprFmFlg1 oprFlg1, _OprFmRptFreq oprRptFreq, _OprAmNotch oprNotch)
            {
                this.oprFlg1 = oprFlg1;
                this.oprRptFreq = oprRptFreq;
            }

            public byte Agc { get { return ((_OprFmFlg1)this.oprFlg1).FmAgc; } set { ((_OprFmFlg1)this.oprFlg1).FmAgc = value; } }
            public byte BkIn { get { return ((_OprFmFlg1)this.oprFlg1).FmBkIn; } set { ((_OprFmFlg1)this.oprFlg1).FmBkIn = value; } }

            /// <summary>
            /// Reads and writes all four bytes that Set takes from record offsets 47 to 50.
            /// </summary>
            public UInt32 RptFreq { get { return ((_OprFmRptFreq)this.oprRptFreq).FmRptFreq; } set { ((_OprFmRptFreq)this.oprRptFreq).FmRptFreq = value; } }
        }

        /// <summary>
        /// SSB flag byte: 1-bit fields in bits 7, 6, 1 and 0, and a 3-bit field in bits 4 to 2
        /// holding 0 to 7; bit 5 is unmapped.
        /// </summary>
        public class _OprSsbFlg1 : Address
        {

            private const byte SSB_NOTCH_BIT = 0b1000_0000;
            private const byte SSB_CONT_BIT = 0b0100_0000;
            private const byte SSB_AGC_BIT = 0b0001_1100;
            private const byte SSB_BK_IN_BIT = 0b0000_0010;
            private const byte SSB_DNF_BIT = 0b0000_0001;

            public byte SsbNotch { get { return this.GetBitData(SSB_NOTCH_BIT); } set { this.SetBitData(SSB_NOTCH_BIT, value); } }
            public byte SsbCont { get { return this.GetBitData(SSB_CONT_BIT); } set { this.SetBitData(SSB_CONT_BIT, value); } }
            public byte SsbAgc { get { return this.GetBitData(SSB_AGC_BIT); } set { this.SetBitData(SSB_AGC_BIT, value); } }
            public byte SsbBkIn { get { return this.GetBitData(SSB_BK_IN_BIT); } set { this.SetBitData(SSB_BK_IN_BIT, value); } }
            public byte SsbDnf { get { return this.GetBitData(SSB_DNF_BIT); } set { this.SetBitData(SSB_DNF_BIT, value); } }
        }

        /// <summary>
        /// Value holders like this one keep their number in an auto-property, not in mine, so the
        /// bit helpers play no part; their categories read them by casting.
        /// </summary>
        public class _OprSsbCont : Address
        {
            public UInt16 SsbContFreq { get; set; }
        }

        public class _OprSsbNotch : Address
        {
            public UInt16 SsbNotchFreq { get; set; }
        }

        public class _OprSsbWidth : Address
        {
            public UInt16 SsbWidthFreq { get; set; }
        }

        public class _OprSsbShift : Address
        {
            /// <summary>
            /// Holds the shift as raw unsigned bits; the category's ShiftFreq provides the signed
            /// view.
            /// </summary>
            public UInt16 SsbShiftFreq { get; set; }
        }

        /// <summary>
        /// CW flag byte: the same positions as the SSB one, plus an extra 1-bit field in bit 5.
        /// </summary>
        public class _OprCwFlg1 : Address
        {

            private const byte CW_NOTCH_BIT = 0b1000_0000;
            private const byte CW_CONT_BIT = 0b0100_0000;
            private const byte CW_APF_BIT = 0b0010_0000;
            private const byte CW_AGC_BIT = 0b0001_1100;
            private const byte CW_BK_IN_BIT = 0b0000_0010;
            private const byte CW_DNF_BIT = 0b0000_0001;

            public byte CwNotch { get { return this.GetBitData(CW_NOTCH_BIT); } set { this.SetBitData(CW_NOTCH_BIT, value); } }
            public byte CwCont { get { return this.GetBitData(CW_CONT_BIT); } set { this.SetBitData(CW_CONT_BIT, value); } }
            public byte CwApf { get { return this.GetBitData(CW_APF_BIT); } set { this.SetBitData(CW_APF_BIT, value); } }
            public byte CwAgc { get { return this.GetBitData(CW_AGC_BIT); } set { this.SetBitData(CW_AGC_BIT, value); } }
            public byte CwBkIn { get { return this.GetBitData(CW_BK_IN_BIT); } set { this.SetBitData(CW_BK_IN_BIT, value); } }
            public byte CwDnf { get { return this.GetBitData(CW_DNF_BIT); } set { this.SetBitData(CW_DNF_BIT, value); } }
        }

        public class _OprCwCont : Address
        {
            public UInt16 CwContFreq { get; set; }
        }

        public class _OprCwNotch : Address
        {
            public UInt16 CwNotchFreq { get; set; }
        }

        public class _OprCwWidth : Address
        {
            public UInt16 CwWidthFreq { get; set; }
        }

        public class _OprCwShift : Address
        {
            public UInt16 CwShiftFreq { get; set; }
        }

        /// <summary>
        /// RTTY flag byte: bits 7 and 6, a 3-bit field in bits 4 to 2, and bit 0; bits 5 and 1 are
        /// unmapped.
        /// </summary>
        public class _OprRttyFlg1 : Address
        {

            private const byte RTTY_NOTCH_BIT = 0b1000_0000;
            private const byte RTTY_CONT_BIT = 0b0100_0000;
            private const byte RTTY_AGC_BIT = 0b0001_1100;
            private const byte RTTY_DNF_BIT = 0b0000_0001;

            public byte RttyNotch { get { return this.GetBitData(RTTY_NOTCH_BIT); } set { this.SetBitData(RTTY_NOTCH_BIT, value); } }
            public byte RttyCont { get { return this.GetBitData(RTTY_CONT_BIT); } set { this.SetBitData(RTTY_CONT_BIT, value); } }
            public byte RttyAgc { get { return this.GetBitData(RTTY_AGC_BIT); } set { this.SetBitData(RTTY_AGC_BIT, value); } }
            public byte RttyDnf { get { return this.GetBitData(RTTY_DNF_BIT); } set { this.SetBitData(RTTY_DNF_BIT, value); } }
        }

        public class _OprRttyCont : Address
        {
            public UInt16 RttyContFreq { get; set; }
        }

        public class _OprRttyNotch : Address
        {
            public UInt16 RttyNotchFreq { get; set; }
        }

        public class _OprRttyWidth : Address
        {
            public UInt16 RttyWidthFreq { get; set; }
        }

        public class _OprRttyShift : Address
        {
            public UInt16 RttyShiftFreq { get; set; }
        }

        /// <summary>
        /// DATA flag byte, laid out exactly like the RTTY one.
        /// </summary>
        public class _OprDataFlg1 : Address
        {

            private const byte DATA_NOTCH_BIT = 0b1000_0000;
            private const byte DATA_CONT_BIT = 0b0100_0000;
            private const byte DATA_AGC_BIT = 0b0001_1100;
            private const byte DATA_DNF_BIT = 0b0000_0001;

            public byte DataNotch { get { return this.GetBitData(DATA_NOTCH_BIT); } set { this.SetBitData(DATA_NOTCH_BIT, value); } }
            public byte DataCont { get { return this.GetBitData(DATA_CONT_BIT); } set { this.SetBitData(DATA_CONT_BIT, value); } }
            public byte DataAgc { get { return this.GetBitData(DATA_AGC_BIT); } set { this.SetBitData(DATA_AGC_BIT, value); } }
            public byte DataDnf { get { return this.GetBitData(DATA_DNF_BIT); } set { this.SetBitData(DATA_DNF_BIT, value); } }
        }

        public class _OprDataCont : Address
        {
            public UInt16 DataContFreq { get; set; }
        }

        public class _OprDataNotch : Address
        {
            public UInt16 DataNotchFreq { get; set; }
        }

        public class _OprDataWidth : Address
        {
            public UInt16 DataWidthFreq { get; set; }
        }

        public class _OprDataShift : Address
        {
            public UInt16 DataShiftFreq { get; set; }
        }

        /// <summary>
        /// AM flag byte, laid out exactly like the SSB one.
        /// </summary>
        public class _OprAmFlg1 : Address
        {

            private const byte AM_NOTCH_BIT = 0b1000_0000;
            private const byte AM_CONT_BIT = 0b0100_0000;
            private const byte AM_AGC_BIT = 0b0001_1100;
            private const byte AM_BK_IN_BIT = 0b0000_0010;
            private const byte AM_DNF_BIT = 0b0000_0001;

            public byte AmNotch { get { return this.GetBitData(AM_NOTCH_BIT); } set { this.SetBitData(AM_NOTCH_BIT, value); } }
            public byte AmCont { get { return this.GetBitData(AM_CONT_BIT); } set { this.SetBitData(AM_CONT_BIT, value); } }
            public byte AmAgc { get { return this.GetBitData(AM_AGC_BIT); } set { this.SetBitData(AM_AGC_BIT, value); } }
            public byte AmBkIn { get { return this.GetBitData(AM_BK_IN_BIT); } set { this.SetBitData(AM_BK_IN_BIT, value); } }
            public byte AmDnf { get { return this.GetBitData(AM_DNF_BIT); } set { this.SetBitData(AM_DNF_BIT, value); } }
        }

        public class _OprAmCont : Address
        {
            public UInt16 AmContFreq { get; set; }
        }

        public class _OprAmNotch : Address
        {
            public UInt16 AmNotchFreq { get; set; }
        }

        /// <summary>
        /// FM flag byte maps only a 3-bit field in bits 4 to 2 and a 1-bit field in bit 1; the
        /// other bits round-trip through mine untouched.
        /// </summary>
        public class _OprFmFlg1 : Address
        {
            private const byte FM_AGC_BIT = 0b0001_1100;
            private const byte FM_BK_IN_BIT = 0b0000_0010;

            public byte FmAgc { get { return this.GetBitData(FM_AGC_BIT); } set { this.SetBitData(FM_AGC_BIT, value); } }
            public byte FmBkIn { get { return this.GetBitData(FM_BK_IN_BIT); } set { this.SetBitData(FM_BK_IN_BIT, value); } }
        }

        public class _OprFmRptFreq : Address
        {
            public UInt32 FmRptFreq { get; set; }
        }

        /// <summary>
        /// Single-byte holders such as this one store the whole byte, so any value from 0 to 255 is
        /// kept without clamping.
        /// </summary>
        public class _OprCtcss : Address
        {
            public byte Ctcss { get; set; }
        }

        public class _OprDcs : Address
        {
            public byte Dcs { get; set; }
        }

        public class _OprClar : Address
        {
            public UInt16 Clar { get; set; }
        }

        public class _OprFreq : Address
        {
            public UInt32 Freq { get; set; }
        }

        /// <summary>
        /// Fixed-length tag holder: whatever is assigned, the stored array is TAG_LENGTH bytes,
        /// made of the assigned data followed by padding pairs.
        /// </summary>
        public class _OprFreqTag : Address
        {
            public byte[] tag;
            public const int TAG_LENGTH = 24;
            public byte[] Tag
            {
                set
                {
                    // A new array is made on every assignment, so the caller's array is never kept
                    // or altered.
                    this.tag = new byte[TAG_LENGTH];

                    // Pre-fills every 2-byte pair with 0x00 then 0x20, so any part that value does
                    // not cover keeps this pattern.
                    for (int index = 0; index < TAG_LENGTH; index += 2)
                    {
                        this.tag[index] = 0x00;
                        this.tag[index + 1] = 0x20;
                    }

                    // A null value leaves the tag made entirely of padding; the constructor relies
                    // on this.
                    if (value != null)
                    {
                        // Only whole 2-byte pairs are copied. For a 7-byte value, 6 bytes are
                        // copied and bytes 6 and 7 keep 0x00 and 0x20; a 30-byte value is cut to
                        // its first 24 bytes.
                        int minUsedLength = Math.Min(value.Length, TAG_LENGTH);
                        minUsedLength -= minUsedLength % 2;
                        Array.Copy(value, this.tag, minUsedLength);
                    }
                }
                get
                {
                    // Returns the stored array itself, so changes made through the returned
                    // reference change the tag, and Get passes this same array on.
                    return this.tag;
                }
            }

            public _OprFreqTag()
            {
                // Runs after the base constructor's reflection reset, so it pads the tag again
                // through the setter instead of leaving it all zeros.
                this.Tag = null;
            }
        }

        /// <summary>
        /// 4-byte holder loaded from record offsets 83 to 86, immediately after the tag.
        /// </summary>
        public class _OprFreqTx : Address
        {
            public UInt32 FreqTx { get; set; }
        }

        /// <summary>
        /// DgIdRx and DgIdTx hold the last two bytes of the record, at offsets 87 and 88.
        /// </summary>
        public class _OprDgIdRx : Address
        {
            public byte DgIdRx { get; set; }
        }

        public class _OprDgIdTx : Address
        {
            public byte DgIdTx { get; set; }
        }
        #endregion

        #region Interfaces
        public interface IHaveNarrow { byte Narrow { get; set; } }
        /// <summary>
        /// These interfaces let callers reach a setting on any category that has it. For example,
        /// casting to IHaveAgc works for all six categories, while IHaveApf is implemented only by
        /// CwCategory.
        /// </summary>
        public interface IHaveAgc { byte Agc { get; set; } }
        public interface IHaveNotch { byte Notch { get; set; } }
        public interface IHaveCont { byte Cont { get; set; } }
        public interface IHaveApf { byte Apf { get; set; } }
        public interface IHaveBkIn { byte BkIn { get; set; } }
        public interface IHaveDnf { byte Dnf { get; set; } }
        public interface IHaveContFreq { UInt16 ContFreq { get; set; } }
        public interface IHaveNotchFreq { UInt16 NotchFreq { get; set; } }
        public interface IHaveWidthFreq { UInt16 WidthFreq { get; set; } }
        /// <summary>
        /// The signed shift is offered only by the SSB, CW, RTTY and DATA categories, and
        /// IHaveRptFreq only by FmCategory.
        /// </summary>
        public interface IHaveShiftFreq { Int16 ShiftFreq { get; set; } }
        public interface IHaveRptFreq { UInt32 RptFreq { get; set; } }
        #endregion
    }
}
