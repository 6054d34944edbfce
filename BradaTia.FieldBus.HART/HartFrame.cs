namespace BradaTia.FieldBus.HART {
    /*
 *  A HART frame is used to establish a host-slave conversation. It permits variable 
 * length transactions and three different types of addressing schemes.
 * 
 * 
 *  Between Preamble and "Data" field will include special character.
 *               1   2     5/1   1    1   (0...25)   1
 *           +---+---+---------+---+---+--------+---+
 * Request frame: |PRE|STX| Address |CMD|LEN| (Data) |CHK|
 *           +---+---+---------+---+---+--------+---+
 * 
 *               1   2     5/1   1   1  (0...25)  2  (0...25)  1
 *           +---+---+---------+---+---+--------+---+--------+---+
 * Response frame:|PRE|ACK| Address |CMD|LEN| (Data) | Status | (Data) |CHK|  status include device status and comm. status etc.
 *           +---+---+---------+---+---+--------+---+--------+---+
 *           
 *           
 * The Address field is either 5 or 1 octets depending upon whether the Expanded 
 * Device Type bit is set in the delimiter. The four bit Extension field is added
 * only to the 4 bit Frame Type field. 
 *  (MSB) 7 6 5 4 3    2   1   0 (LSB)
 *        | |Extension| Frame Type   | Delimiter (STX, ACK)
 *              | Expanded Device Type | Address from 5 octet long form 
 *                                    | Unique High End Address (mast bit = 1)
 *                                    | Network/Group Address (master bit = 1)
 *               | Reserved           | Address from 5 octet long short
 *               
 * A dash in a packet diagram details an untimed delay between octets. 
 * A dot in a packet diagram details a timed delay between octets.
 * Inter-character timeout. No number of characters followed by a preamble
 * is considered a break. A modem handshak delay between octets. 
 * An extended delay between octets.
 *
 * standard address field, is 1 octet long. 
 * 
 * ----------------------------
 * ACK Response frame
 * |-Preamble  |-STX   |-ADDR      |-ACK  |-BCNT |-RESPONSE | Data | RESPONSE should include error and comm. status
 * +---+---+---+---+--+-+-+-+-+-+-++-+--+-+-+-++-+-+-+-++-+-+-+\
 * |Z9 85 85 8F 82 84 E7 00 00 D8 06 05 00 00 00 00 84 47 BF BA|
 * +--------+---------------------+--+-+-+-+-+-++-+--+-+-+-++-+-+-+\
 *      |-STX   |-ADDR 5 byte          |-BCNT |-RESPONSE | Data | RESPONSE
 * ----------------------------
 * ACK Response frame of burst mode devices
 * |-Preamble  |-STX   |-ADDR      |-ACK  |-BCNT |-RESPONSE | Data | RESPONSE should include error and comm. status
 * +---+---+---+---+--+-+-+-+-+-+-++-+--+-+-+-++-+-+-+-++-+-+-+\
 * |FF FF FF FF FF 86 E4 89 20 02 D8 08 05 00 40 40 49 8A 62 EF|
 * +--------+---------------------+--+-+-+-+-+-++-+--+-+-+-++-+-+-+\
 * |FF FF FF FF FF 86 E4 89 20 02 D8 08 05 00 40 40 49 8A 62 EF|
 * |-Preambles |-STX   |-ADDR      |-ACK  |-BCNT |-RESPONSE | Data | RESPONSE
 * 
 * ----------------------------
 *  REQ Request frame
 * |-Preamble  |-STX  |-ADDR   |-REQ  |-BCNT |
 * +---+---+---+---+--+-+-+-+-+-+-++-+--+--+--+\
 * |FF FF FF FF FF 82 85 0C 8F E3 8F 08 05 00 00|
 * +--------+---------------------+--+-+-+-+-+-+\
 *          |-STX  |-ADDR 5 byte   |-REQ  |-BCNT |
 * 
 * ----------------------------
 * STX Request frame
 * |-Preamble  |-STX  |-ADDR   |-REQ  |-BCNT |
 * +---+---+---+---+--+-+-+-+-+-+-++-+--+--+--+\
 * |FF FF FF FF FF 02 85 0C 8F E3 8F 08 05 00 00|
 * +--------+---------------------+--+-+-+-+-+-+\
 *          |-STX  |-ADDR 5 byte   |-REQ  |-BCNT |
 * 
 * 
 * ----------------------------
 * Burst-mode transaction frame
 * |-Preamble  |-STX  |-ADDR   |-REQ | -BCNT |
 * +---+---+---+---+--+-+-+-+-+-+-++-+--+--+--+\
 * |FF FF FF FF FF 01 85 0C 8F E3 8F 08 05 00 00|
 * +--------+---------------------+--+-+-+-+-+-+\
 * |-Preamble  |-STX  |-ADDR   |-REQ | -BCNT |
 * 
 * ----------------------------
 * REQ Request frame
 * |-Preamble  |-STX  |-ADDR  |-REQ  |-BCNT |
 * +---+---+---+---+--+\
 * |FF FF FF FF FF 82 85|
 * +--------+------+--+\
 *          |-STX  |-ADDR |
 * 
 * 
 * === example === 
 * MFC4210 response WD setting
 * 
 * +--+--+--+--+--+--++--+-+-+--+--+--+--+-+--+---+\
 * |01 FF FF FF FF FF 81 80 07 24 02 FF 05 FD 02 01 03 00 14 01 02|
 * |                   |-CMD|BCNT| Data      |-TAG     |-
 */


    /*
     *  Error and device status will include a shortFrame and longFrame status
     *  shortFrame :  Communication/Response Error (in Status[0]) and Device Malfunction/Configuration Changed (in Status[1])
     *  longFrame :   Communication Error (in Status[0]) and Response Error (in Status[1] bit7) and 
     *                Device status (32 bit data, continous 5 bytes in Data after Status)
     *  
     *  Command field shows command number which vendor unique command will also in the same number range. 
     *  
     *  Response Data follows by Status[2:5] which are 32 bits device status bits
     */
    public class HartFrame {
        /// <summary>
        /// Sizes the initial capacity of the build buffer only; ToBuffer can grow past it, e.g. 20
        /// preambles + 9 header bytes + 100 data bytes + 1 check = 130.
        /// </summary>
        public static readonly int MAX_FRAME_LEN = 128;     // Max. 255
        /// <summary>
        /// The smallest byte run Parse still waits for: when fewer than this many bytes remain
        /// after a rejected frame, parsing stops instead of rescanning.
        /// </summary>
        public static readonly int MIN_FRAME_LEN = 5;       // 1 preamble + 1 delimiter + 1 command + 1 be byte count + 1 be chkstr

        /// <summary>
        /// A received byte count above this plus 2 status bytes, i.e. above 102, is treated as a
        /// corrupt frame.
        /// </summary>
        private const byte MAX_DATA_LEN = 100;

        /// <summary>
        /// Set in the delimiter when the address field is 5 bytes long, clear for 1 byte.
        /// </summary>
        private static readonly byte DELIMITER_ADDRTYPE_BIT = 0x80;
        /// <summary>
        /// Two delimiter bits giving the count of expansion bytes after the address (0..3, read by
        /// shifting right 5).
        /// </summary>
        private static readonly byte DELIMITER_EXPBYTES_BIT = 0x60;
        /// <summary>
        /// Low three delimiter bits select the frame type: 0x01 burst, 0x02 request, 0x06 response.
        /// </summary>
        private static readonly byte DELIMITER_FRAMETYPE_BIT = 0x07;
        /// <summary>
        /// Top bit of address byte 0 tells which master sent or is addressed.
        /// </summary>
        private static readonly byte ADDR_MASTER_BIT = 0x80;
        private static readonly byte ADDR_BURST_BIT = 0x40;


        /// <summary>
        /// Six preambles by default; ToBuffer replaces any value outside 2..20 with 20.
        /// </summary>
        private byte _Preambles = 6;
        private byte _Delimiter = 0;
        private byte[] _Address = null;
        private byte[] _ExpBytes = null;
        private byte _Command = 0;
        private byte _ByteCount = 0;
        private byte[] _Status = null;
        private byte[] _Data = null;
        private byte _Check;


        public byte Preambles {
            get { return _Preambles; }
            set { _Preambles = value; }
        }

        public byte Delimiter {
            get { return _Delimiter; }
            set { _Delimiter = value; }
        }

        public byte[] Address {
            get { return _Address; }
            set { _Address = value; }
        }

        public MasterType MasterType {
            // Bit 7 of the first address byte, so 0 or 1; 0 when no address is set.
            get { return (MasterType)((Address != null && Address.Length >= 1) ? ((Address[0] & 0x80) >> 7) : 0); }
        }

        public int PollingAddress {
            // Low 6 bits of a short address; 0xFF marks that the frame has no short address.
            get { return (Address != null && Address.Length == 1) ? Address[0] & 0x3F : 0xFF ; }
        }

        public int DeviceType {
            // 14-bit value from the low 6 bits of byte 0 and byte 1, e.g. bytes 0x85 0x0C give
            // 0x050C.
            get { return (Address != null && Address.Length == 5) ? (((Address[0] & 0x3F) << 8) | Address[1]) : 0; }
        }

        public int DeviceId {
            // 24-bit value from the last three address bytes; 0 for short addresses.
            get { return (Address != null && Address.Length == 5) ? (Address[2] << 16 | Address[3] << 8 | Address[4]) : 0; }
        }

        public byte[] ExpBytes {
            get { return _ExpBytes; }
            set { _ExpBytes = value; }
        }

        public byte Command {
            get { return _Command; }
            set { _Command = value; }
        }

        public byte ByteCount {
            get { return _ByteCount; }
            set { _ByteCount = value; }
        }

        /// <summary>
        /// Response and burst byte counts include the two status bytes, so they are subtracted
        /// here; a byte count below 2 on a built response frame would wrap around to a large value.
        /// </summary>
        public byte DataCount {
            get {
                if ((Delimiter & DELIMITER_FRAMETYPE_BIT) == 0x02) {
                    // Request Frame
                    return ByteCount;
                } else {
                    // Response Frame    
                    return (byte)(ByteCount - 2);   // Status[2]
                }
            }
        }

        public byte[] Status {
            get { return _Status; }
            set { _Status = value; }
        }

        /// <summary>
        /// Reads Status[0] without a check, so Status must be set, as it is only for parsed
        /// response and burst frames.
        /// </summary>
        public bool IsCommStatus {
            get {
                
                // Bit 7 of the first status byte marks a communication error rather than a
                // response code.
                return ((_Status[0] & 0x80) == 0x80); 
            }
        }
        

        /// <summary>
        /// Yields 0 when the first status byte holds a communication error, otherwise its low 7
        /// bits.
        /// </summary>
        public byte ResponseCode {
            get {
                if ((_Status[0] & 0x80) == 0)
                    return (byte)(_Status[0] & 0x7F);
                else
                    return (byte)0;
            }
        }

        public byte[] Data {
            get { return _Data; }
            set { _Data = value; }
        }

        public byte Check {
            get { return _Check; }
            set { _Check = value; }
        }

        public bool IsBurst {
            get {
                // The master bit is masked off, so 0x01 and 0x81 both count as burst.
                if ((Delimiter & 0x7F) == 0x01)
                    return true;
                else
                    return false;
            }
        }

        /*
         * constructor
         */
        public HartFrame() {
        }

        /// <summary>
        /// Short-address request with no data; Command 0 and 6 preambles.
        /// </summary>
        public HartFrame(byte address) {
            this.Preambles = 6;
            this.Delimiter = 0x02;
            this.Address = new byte[] { address };
            this.Command = 0;
            this.Data = null;
            this.ByteCount = 0;
        }

        /// <summary>
        /// Always a long-address request (0x82); ByteCount follows the data length and is truncated
        /// to a byte.
        /// </summary>
        public HartFrame(byte num_preamble, byte[] address, byte command, byte[] data) {
            this.Preambles = num_preamble;
            this.Delimiter = 0x82;
            this.Address = address;
            this.Command = command;
            this.Data = data;
            if (this.Data == null)
                this.ByteCount = 0;
            else
                this.ByteCount = (byte)data.Length;
        }


        /// <summary>
        /// Shorthand that always requires the reply to match the sent frame's address and command.
        /// </summary>
        public static HartFrame Parse(byte[] rcvBuff, int startIdx, int rcvBuffLength, HartFrame hart_frame_send) {

            return Parse(rcvBuff, startIdx, rcvBuffLength, true, hart_frame_send);
        }

        /*
         * Parse received bytes buffer to HART message
         * Parse in mixed mode, to accept HART message in the conbibution of request response and burst mode
         * Return null if prase error.
         */
        public static HartFrame Parse(byte[] rcvBuff, int startIdx, int rcvBuffLength, bool isMatchSendFrame, HartFrame hart_frame_send) {
            // Scans from startIdx and returns the first frame whose checksum matches, else null.
            // The XOR covers the delimiter through the last data byte; preambles are excluded. A
            // frame cut off by the buffer end also yields null.
            int fi;
            byte f;
            RCVState state = RCVState.RCV_PRE;
            byte total_chkstr = 0;                      // cumulative XOR value between start idx to total chkstr value  ( -> prosent)
            Frame frame_type = Frame.IS_UNKNOWN;
            byte isCheckSumeCorrect = 0;                // 1 equal, 0 inequal
            byte byte_index = 0;                        // start with 0
            byte off_nums = 0;                          // when number of consecutive byte not 0xFF to be one(first byte) design, it not meeting the condition as response frame.
            bool isOut = false;

            HartFrame hartFrame = null;

            // When matching is on, a sent frame is required for comparing the address and command.
            if (rcvBuff == null || (isMatchSendFrame && hart_frame_send == null)) {
                return hartFrame;
            }

            for (fi = startIdx; fi < rcvBuffLength; fi++) {
                f = rcvBuff[fi];
                switch (state) {
                    case RCVState.RCV_PRE:
                        // Only 0xFF can begin a frame; other bytes are skipped while hunting for a
                        // preamble.
                        if (off_nums == 0 && f == 0xFF) {
                            // preamble must be the first byte of a frame

                            off_nums = 1;
                            state = RCVState.RCV_START;
                            hartFrame = new HartFrame();       // IS_UNKNOWN frame type
                        }
                        break;
                    case RCVState.RCV_START:
                        if (f != 0xFF) {
                            // At least two 0xFF bytes (off_nums counts them) must come before the
                            // delimiter, or the run is dropped.
                            if (off_nums < 2) {
                                // wrong frame
                                state = RCVState.RCV_PRE;
                                off_nums = 0;
                                // Wait more data if no more data coming
                                if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                    isOut = true;
                                }
                                break;
                            } else {
                                frame_type = Frame.IS_UNKNOWN;
                                // Records how many preambles were actually received, which can
                                // differ from the sent count.
                                hartFrame.Preambles = off_nums;

                                // Reset CHKSTR for end-to-end process desirable of request & response frame parse
                                total_chkstr = 0;

                                hartFrame.Delimiter = f;
                                total_chkstr ^= f;

                                // The master bit is masked off so the type switch sees only the
                                // low bits.
                                f = (byte)(f & 0x7F);
                                bool is_break = false;
                                switch (f) {
                                    case 0x01:
                                        // Burst frame type
                                        // fall through

                                    case 0x02:
                                        // Requst Frame type
                                        // fall through

                                    case 0x06:
                                        // Response Frame type
                                        is_break = false;
                                        break;

                                    default:
                                        is_break = true;
                                        break;
                                }
                                if (!is_break) {
                                    if (f == 0x01)
                                        frame_type = Frame.IS_BURST;
                                    if (f == 0x02)
                                        frame_type = Frame.IS_REQUEST;
                                    if (f == 0x06)
                                        frame_type = Frame.IS_RESPONSE;
                                    state = RCVState.RCV_ADDR;
                                    byte_index = 0;
                                } else {
                                    state = RCVState.RCV_PRE;
                                    off_nums = 0;
                                    // Wait more data if no more data coming
                                    if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                        isOut = true;
                                    }
                                    break;
                                }
                            }
                        }
                        // Counts further 0xFF preambles; after a delimiter it just grows with the
                        // frame.
                        off_nums++;
                        break;
                    case RCVState.RCV_ADDR:
                        // Every address byte goes into the checksum, including the master and
                        // burst bits.
                        if ((hartFrame.Delimiter & DELIMITER_ADDRTYPE_BIT) == 0x80) {
                            // 5byte long address
                            if (hartFrame.Address == null)
                                hartFrame.Address = new byte[5];
                            hartFrame.Address[byte_index] = f;
                            total_chkstr ^= f;
                            byte_index++;
                            if (byte_index == 5) {
                                if ((hartFrame.Delimiter & DELIMITER_EXPBYTES_BIT) != 0x00) {
                                    state = RCVState.RCV_EXPBYTES;
                                } else {
                                    state = RCVState.RCV_CMD;
                                }
                                byte_index = 0;
                            }
                        } else {
                            // 1byte short address
                            if (hartFrame.Address == null)
                                hartFrame.Address = new byte[1];
                            hartFrame.Address[0] = f;
                            total_chkstr ^= f;
                            if ((hartFrame.Delimiter & DELIMITER_EXPBYTES_BIT) != 0x00) {
                                state = RCVState.RCV_EXPBYTES;
                            } else {
                                state = RCVState.RCV_CMD;
                            }
                            byte_index = 0;
                        }
                        off_nums++;

                        // Frame type is refined only once the whole address is in, using master
                        // and burst bits of byte 0.
                        if (state == RCVState.RCV_CMD || state == RCVState.RCV_EXPBYTES) {
                            switch (frame_type) {
                                case Frame.IS_BURST:
                                    if ((hartFrame.Address[0] & ADDR_MASTER_BIT) == 0x80) {
                                        frame_type = Frame.IS_BTOPM;
                                    } else {
                                        frame_type = Frame.IS_BTOSM;
                                    }
                                    break;
                                case Frame.IS_REQUEST:
                                    if ((hartFrame.Address[0] & ADDR_MASTER_BIT) == 0x80) {
                                        frame_type = Frame.IS_PM;
                                    } else {
                                        frame_type = Frame.IS_SM;
                                    }
                                    break;
                                case Frame.IS_RESPONSE:
                                    if ((hartFrame.Address[0] & ADDR_MASTER_BIT) == 0x80) {
                                        if ((hartFrame.Address[0] & ADDR_BURST_BIT) == 0x40)
                                            frame_type = Frame.IS_REPM_B;
                                        else
                                            frame_type = Frame.IS_REPM;
                                    } else {
                                        if ((hartFrame.Address[0] & 0x40) == 0x40)
                                            frame_type = Frame.IS_RESM_B;
                                        else
                                            frame_type = Frame.IS_RESM;

                                        // With matching on, a slave response whose address differs
                                        // from the sent one, ignoring the top two bits, is dropped
                                        // so parsing can look for the real reply. Responses with
                                        // the master bit set skip this check.
                                        if ((hartFrame.Delimiter & DELIMITER_ADDRTYPE_BIT) == 0x80) {
                                            // 5byte long address
                                            if (isMatchSendFrame && ((hartFrame.Address[0] & 0x3F) != (hart_frame_send.Address[0] & 0x3F) || hartFrame.Address[1] != hart_frame_send.Address[1] || hartFrame.Address[2] != hart_frame_send.Address[2] || hartFrame.Address[3] != hart_frame_send.Address[3] || hartFrame.Address[4] != hart_frame_send.Address[4])) {
                                                state = RCVState.RCV_PRE;
                                                off_nums = 0;
                                                // Wait more data if no more data coming
                                                if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                                    isOut = true;
                                                }
                                            }

                                        } else {
                                            if (isMatchSendFrame && (hartFrame.Address[0] & 0x3F) != hart_frame_send.Address[0]) {
                                                state = RCVState.RCV_PRE;
                                                off_nums = 0;
                                                // Wait more data if no more data coming
                                                if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                                    isOut = true;
                                                }
                                            }
                                        }
                                    }
                                    break;
                            }
                        }
                        break;
                    case RCVState.RCV_EXPBYTES:
                        // Expansion count 0..3 from delimiter bits 5 and 6, e.g. delimiter 0xA2
                        // gives 1.
                        byte num_expbytes = (byte)((hartFrame.Delimiter & DELIMITER_EXPBYTES_BIT) >> 5);
                        if (hartFrame.ExpBytes == null)
                            hartFrame.ExpBytes = new byte[num_expbytes];
                        hartFrame.ExpBytes[byte_index] = f;
                        total_chkstr ^= f;
                        byte_index++;
                        if (num_expbytes == byte_index) {
                            state = RCVState.RCV_CMD;
                        }
                        off_nums++;
                        break;
                    case RCVState.RCV_CMD:
                        hartFrame.Command = f;
                        total_chkstr ^= f;
                        state = RCVState.RCV_BCNT;
                        off_nums++;
                        // A slave response with a command other than the sent one is dropped the
                        // same way.
                        if (frame_type == Frame.IS_RESM_B || frame_type == Frame.IS_RESM) {
                            if (isMatchSendFrame && hartFrame.Command != hart_frame_send.Command) {

                                state = RCVState.RCV_PRE;
                                off_nums = 0;
                                // Wait more data if no more data coming
                                if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                    isOut = true;
                                }
                            }
                        }
                        break;
                    case RCVState.RCV_BCNT:
                        hartFrame.ByteCount = f;
                        total_chkstr ^= f;
                        // The limit is 100 data bytes plus 2 status bytes.
                        if (hartFrame.ByteCount > MAX_DATA_LEN + 2) {
                            state = RCVState.RCV_PRE;
                            off_nums = 0;
                            // Wait more data if no more data coming
                            if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                isOut = true;
                            }
                        } else {
                            if ((hartFrame.Delimiter & DELIMITER_FRAMETYPE_BIT) == 0x02) {
                                // Request Frame
                                if (hartFrame.ByteCount == 0) {
                                    state = RCVState.RCV_CHK;
                                } else {
                                    state = RCVState.RCV_DATA;
                                }
                            } else {
                                // Response & Burst Frame
                                if (hartFrame.ByteCount < 2) {
                                    // Include status
                                    state = RCVState.RCV_PRE;
                                    off_nums = 0;
                                    // Wait more data if no more data coming
                                    if (fi + MIN_FRAME_LEN > rcvBuffLength) {
                                        isOut = true;
                                    }
                                } else {
                                    // state All cmd from 1 should include device status(2BYTE status includes field device stauts info as well)
                                    state = RCVState.RCV_STATE;
                                }
                            }
                            off_nums++;
                            // Reset so that RCV_STATE and RCV_DATA fill their arrays from index 0.
                            byte_index = 0;         // for RCV_STATE 
                        }
                        break;
                    case RCVState.RCV_STATE:
                        if (hartFrame.Status == null)
                            hartFrame.Status = new byte[2];
                        hartFrame.Status[byte_index] = f;
                        total_chkstr ^= f;
                        byte_index++;
                        if (byte_index == 2) {
                            if (hartFrame.ByteCount == 2) {
                                state = RCVState.RCV_CHK;
                            } else {
                                // handle 2 bytes + data field
                                byte_index = 0;         // for RCV_DATA 
                                state = RCVState.RCV_DATA;
                            }
                        }
                        off_nums++;
                        break;
                    case RCVState.RCV_DATA:
                        // Data length excludes the status bytes when status was received, e.g.
                        // byte count 8 gives 6 data bytes.
                        int num_data = hartFrame.ByteCount - ((hartFrame.Status == null) ? 0 : 2);
                        if (hartFrame.Data == null)
                            hartFrame.Data = new byte[num_data];
                        hartFrame.Data[byte_index] = f;
                        total_chkstr ^= f;
                        byte_index++;
                        if (byte_index >= num_data) {
                            byte_index = 0;
                            state = RCVState.RCV_CHK;
                        }
                        off_nums++;
                        break;
                    case RCVState.RCV_CHK:
                        // The check byte ends the frame; parsing stops here whether or not it
                        // matches.
                        hartFrame.Check = f;
                        state = RCVState.RCV_PRE;

                        if (hartFrame.Check == total_chkstr) {
                            isCheckSumeCorrect = 1;
                        } else {
                            isCheckSumeCorrect = 0;
                        }
                        off_nums = 0;
                        isOut = true;
                        break;

                    default:
                        state = RCVState.RCV_PRE;
                        frame_type = (Frame.IS_UNKNOWN);
                        off_nums = 0;
                        break;
                }

                if (isOut) {
                    break;
                }
            }

            // Only a frame with a matching checksum is returned; an aborted or incomplete one
            // gives null.
            if (isCheckSumeCorrect == 1) {
                return hartFrame;
            }

            return null;
        }


        /*
         *  Append values into some form of buffer or stream.
         */
        public byte[] ToBuffer() {
            // A frame needs an address, and any nonzero ByteCount needs data. ByteCount is written
            // as set and is not checked against the data length.
            if (Address == null || (ByteCount != 0 && Data == null)) 
                return null;

            int index;
            byte preamble;
            byte chkstr = 0;

            System.Collections.Generic.List <byte> toBuff = new System.Collections.Generic.List<byte>(MAX_FRAME_LEN);

            #region Preamble
            // preamble
            if (Preambles < 2 || Preambles > 20) {
                // A preamble count outside 2..20 is replaced by 20 rather than rejected.
                preamble = 20;
            } else {
                preamble = Preambles;
            }
            for (index = 0; index < preamble; index++)
                toBuff.Add(0xFF);
            #endregion

            #region Delimiter  byte-3 
            // add delimiter to header
            toBuff.Add(Delimiter);

            // If master address, addressing byte from 6 to 1
            if ((Delimiter & DELIMITER_ADDRTYPE_BIT) == 0x80) {
                // long address (5-byte)
                for (index = 0; index < 5; index++) {
                    // The top two bits (master and burst) are cleared on output, so a long address
                    // is always sent with them as 0.
                    if (index == 0)
                        toBuff.Add((byte)(Address[index] & 0x3F));      //  higher 2 bits are master type and burst mode control bit in byte 0
                    else
                        toBuff.Add(Address[index]);
                }
            } else {
                // Short address (1-byte)
                if (Address[0] < 0x10) {
                    // master address, polling address from zero to fifteen.
                    toBuff.Add(Address[0]);     // Polling address, from 0~15
                } else {
                    // for continous undstable cases which may caused by other side has no valid info to response this request.
                    toBuff.Add(0x00);
                }
            }
            #endregion

            #region Command and ByteCount
            // add command code to byte-4
            toBuff.Add(Command);

            // add data count to byte-5
            toBuff.Add(ByteCount);
            #endregion

            #region Response code byte-6 and device status byte-7
            // add optional status code to byte-6 and byte-7
            if ((byte)(Delimiter & 0x07) == 0x06) {
                // Response frames need Status set with at least two bytes, or this throws.
                toBuff.Add(Status[0]);
                toBuff.Add(Status[1]);
            }
            #endregion

            #region Data
            // add binary data
            if (Data != null)
                toBuff.AddRange(Data);
            #endregion

            #region CheckStr
            // checksum covers the delimiter up to the last data byte
            for (index = preamble; index < toBuff.Count; index++)
                chkstr ^= toBuff[index];
            toBuff.Add(chkstr);
            #endregion

            return toBuff.ToArray();

        }
   
    }

}
