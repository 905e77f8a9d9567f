/*
 * Drives a multi-axis motion controller over Modbus TCP through one Master instance, turning
 * axis-level calls into register writes, trigger-bit writes and status reads. Each axis call first
 * maps the caller's axis number to a controller index with xBaseGetControllerAxisNumber, then
 * addresses registers at 64 + index * 64 + field offset, or coils at index * 32 + bit. Motion
 * trigger bits go through xWriteTrigger under vpu_Lock and are written either as coils or as one
 * packed word per axis cached in vgai_ControlInts, as vgb_UseCoils selects. A cycle trigger turns
 * a bit on and queues it so xBaseBackground can turn it off once it is older than 60 ms. Most
 * failures are caught and come back as false or negative values, leaving text that
 * xBaseReadDLLError returns.
 */
using System;
using System.Collections;
using System.IO;
using System.Threading;
using System.EnterpriseServices;

namespace DorreNo
{
    /// <summary>
    /// COM+ serviced component behind iInterface. One instance owns one Master connection, the
    /// cycle-trigger queue and the cached trigger words, so calls from several threads share that
    /// state and are serialized by vpu_Lock in the methods that take it.
    /// </summary>
    [EventTrackingEnabled(true)]
    [Description("Interface Serviced Component")]
    public class YaskawaControlsClass : ServicedComponent, iInterface
    {    

        /// <summary>
        /// Register offsets inside an axis's read block, added to 64 + index * 64 and read with
        /// ReadInputRegister. Every field steps by 2, and the float fields are read as two 16-bit
        /// registers.
        /// </summary>
        private enum eeReadRegisterAxisOffset:int
        {
            voi_StatusBits =  0,            // int/16bit/1
            voi_ErrorCode = 2,              // int/16bit/1
            voi_GAP1 = 4,                   // int/16bit/1
            voi_GAP2 = 6,                   // int/16bit/1
            voi_GAP3 = 8,                   // int/16bit/1
            voi_GAP4 = 10,                  // int/16bit/1
            vof_MotionFeedbackPosition = 12,        // float/32bit/2
            vof_MotionFeedbackTorque = 14,          // float/32bit/2
            vof_MotionFeedbackVelocity = 16,        // float/32bit/2
            vof_MotionFeedbackErrorAmount = 18,     // float/32bit/2
            vof_MotionFeedbackAuxEncoder = 20,      // float/32bit/2
        }

        private enum eeReadRegisterMachineOffset:int
        {
            IOBlock = 0,                          // int/16bit/1
        }
        
        /// <summary>
        /// Bit indexes within the status word returned by xReadMotionStatus. Callers turn an index
        /// into a mask with Math.Pow(2, index), so vob_Moving (1) tests 2,
        /// vob_DirectionBitWriteComplete (11) tests 2048 and vob_DirectionBitWriteError (12) tests
        /// 4096.
        /// </summary>
        private enum eeReadMotionStatusFeedback:int
        {
            vob_AxisEnabled = 0,
            vob_Moving = 1,
            vob_HomeRequired = 2,
            vob_HomingBusy = 3,
            vob_AbsoluteEncoderResetRequired = 4,
            vob_AbsoluteEncoderResetComplete = 5,
            vob_Estopped = 6,
            vob_AxisError = 7,
            vob_HomingComplete = 8,
            vob_Movecompleted = 9,
            vob_InterpolatedMoveComplete = 10,
            vob_DirectionBitWriteComplete = 11,
            vob_DirectionBitWriteError = 12
        }

        // Bit Address numbers
        private enum eeWriteBitsOffset:int
        {
            /// <summary>
            /// Each value has two uses: it is the bit number in the packed trigger word of
            /// xModbusSetBool, and it is the coil offset added to index * 32 in coil mode. All 16
            /// values fit in one 16-bit word and below the 32 coils reserved per axis.
            /// </summary>
            vib_EnableAxis = 0,             
            vib_TriggerMoveAbsolute = 1,
            vib_TriggerMoveRelative = 2,
            vib_TriggerHome = 3,
            vib_TriggerSetOrigin = 4,
            vib_TriggerStop = 5,
            vib_TriggerResetAbsEncoder = 6,
            vib_InvertDirection = 7,
            vib_ClearPathQueue = 8,
            vib_AddPathLine = 9,
            vib_AddPathArc = 10,
            vib_TriggerPathQueue = 11,
            vib_TriggerJog = 12,
            vib_TriggerQueueLoad = 13,
            vib_TriggerTorqueMode = 14,
            vib_TriggerDirectionBitSet = 15,
        }
        // Byte Address numbers
        private enum eeWriteRegisterOffset:int
        {
            /// <summary>
            /// Register offsets within an axis write block, added to 64 + index * 64. Offset 0 is
            /// the packed trigger word that xModbusSetBool writes, so numeric setters must not
            /// target it. xModbusSetInteger sends four bytes, so an integer written here also
            /// covers the next register.
            /// </summary>
            vii_TriggerBits = 0,                // int/16bit/1
            vii_ScaleNumerator = 2,             // int/16bit/1
            vii_ScaleDenomenator = 4,           // int/16bit/1
            vii_MaxError = 6,                   // int/8bit/1
            vii_PathSetID = 8,                  // int/8bit/1
            vii_OverallTorqueLimit = 10,        // int/8bit/1
            vii_GAP2 = 12,                      // int/8bit/1
            vii_GAP3 = 14,                      // int/8bit/1
            vii_GAP4 = 16,                      // int/8bit/1
            /// <summary>
            /// From here on, the float fields take two registers each and are written by
            /// xModbusSetReal. For axis 4 (index 1), vif_VelocityAbsolute lands at 64 + 64 + 18 =
            /// 146.
            /// </summary>
            vif_VelocityAbsolute = 18,          // float/32bit/2
            vif_VelocityRelative = 20,          // float/32bit/2
            vif_VelocityTorque = 22,            // float/32bit/2
            vif_VelocityHome = 24,              // float/32bit/2
            vif_VelocityPath = 26,              // float/32bit/2
            vif_VelocityJog = 28,               // float/32bit/2
            vif_AccelAbsolute = 30,             // float/32bit/2
            vif_AccelRelative = 32,             // float/32bit/2
            vif_AccelTorque = 34,               // float/32bit/2
            vif_AccelHome = 36,                 // float/32bit/2
            vif_AccelStop = 38,                 // float/32bit/2
            vif_AccelPath = 40,                 // float/32bit/2
            vif_AccelJog = 42,                  // float/32bit/2
            vif_PositionAbsolute = 44,          // float/32bit/2
            vif_PositionRelative = 46,          // float/32bit/2
            vif_PathSegmentVar1 = 48,           // float/32bit/2
            vif_PathSegmentVar2 = 50,           // float/32bit/2
            vif_PathSegmentVar3 = 52,           // float/32bit/2
            vif_OriginPosition = 54,            // float/32bit/2
            vif_TorqueHome = 56,                // float/32bit/2
            vif_TorqueModeLimit = 58,           // float/32bit/2
            vif_GAP2 = 60,                      // float/32bit/2
            vif_GAP3 = 62,                      // float/32bit/2    
        }

        // Offset trigger options - functionality type
        private enum eeTriggerFunctionality : int
        {
            /// <summary>
            /// These values set how xWriteTrigger drives a bit. off clears it. on sets it and
            /// leaves it set. cycle sets it and queues it in vgastruct_ToBeDisabled, so that
            /// xBaseBackground clears it once it is older than 60 ms.
            /// </summary>
            off = 0,
            on = 1,
            cycle = 2
        }
        // Class Variables
        private bool vgb_ReturnBoolean;

        // Misc Variables

        private string vgs_LastErrorMessage = "";

        // Absolute

        public bool vgb_UseCoils = false;      // Decides whether to use the coils or not

        /////////////////////////////////////////////

        private Master vguser_Modbus;           // Instance of the modbus tcpip class.
        /// <summary>
        /// Incremented on each xBaseBackground pass that does not throw.
        /// </summary>
        private int vgi_TrackBackground = 0;    
        /// <summary>
        /// 16*16*16*16*16*2 = 2,097,152. xReadMotionStatus rereads once when a status is above this
        /// or negative.
        /// </summary>
        private int vgci_HighestPossibleStatusValue = 16*16*16*16*16*2;    // The maximum value of the status control word
        public const int vpci_MaxAxes = 11;

        // These constants are for integers only
        private int vgci_InitialOffset = 64;          // Initial Offset from integer base
        private int vgci_OffsetPerAxis = 64;    // In integers

        // These constants are for the coils
        public int[] vgai_hConnection= new int[1];           // controls settings for each connection
        /// <summary>
        /// Coils per axis: the trigger bit for index n and bit b is coil n * 32 + b. xWriteIO
        /// places its I/O blocks after 15 of these blocks, at coil 480 and above.
        /// </summary>
        private int vgci_CoilOffsetPerAxis = 32; // In coils

        /// <summary>
        /// Target host for xModbusConnect. xWriteSetIPAddress replaces it and reconnects.
        /// </summary>
        public string vgs_IPAddress = "192.168.1.1";    // IP Address of the remote server at 502 use simulator if connection issues.
        /// <summary>
        /// Passed as the first argument to every Master read and write in this class.
        /// </summary>
        private ushort vgi_WriteId = 2;

        /// <summary>
        /// Guards the OnResponseData subscription in xModbusConnect, so reconnecting does not
        /// attach a second handler.
        /// </summary>
        private bool vgb_FirstConnection = true;// Connection Events only happen once

        // Holds the feedback from modbus TCPIP calls, can be accessed by all routines in the class.
        public byte[] vgai_FeedbackIntegers = new byte[]{0,0,0,0}; 

        /// <summary>
        /// Local copy of each axis's packed trigger word, indexed by controller index, so that
        /// index must stay below 17. xModbusSetBool edits one bit here and writes the whole word;
        /// xModbusSetBoolGET reads this copy, not the device. The copy starts at zero, so the first
        /// write for an axis sends only bits set through this instance.
        /// </summary>
        private int[] vgai_ControlInts = new int[17];    // Holds the current values that booleans are set to.

        /// <summary>
        /// Age in milliseconds that a cycle trigger must exceed before xBaseBackground clears it.
        /// xWriteTrigger also sleeps this plus 1 ms after edge-sensitive triggers, so the entry it
        /// just queued is old enough to clear.
        /// </summary>
        private int vgci_DelayTime = 60;                // 60

        // Used to add positions in background to be disabled at proper time
        private ArrayList vgastruct_ToBeDisabled = new ArrayList();     

        // Used to prevent threading issues
        private object vpu_Lock = new object();

        /// <summary>
        /// Default file for xBaseRecordMessage(string), which xAddPathQueueArc uses to log each arc
        /// it sends.
        /// </summary>
        private string vgs_DataRecordingFileLoc = "C:\\Program Files\\Northwind Motion\\RhinoRecord.txt";

        // ---------------------------------------------------
        // Constructor and primary functions
        // ---------------------------------------------------
        public YaskawaControlsClass()
        {
            // Master receives this instance. The response handler is attached later, in
            // xModbusConnect.
            vguser_Modbus = new DorreNo.Master(this);
        }

        /// <summary>
        /// Clears at most one queued cycle trigger per call, and only the oldest. If the head of
        /// vgastruct_ToBeDisabled is older than vgci_DelayTime, it writes that bit off, removes the
        /// entry and returns it. Otherwise it returns an entry with axis -1 and offset 0, which
        /// matches no mapped index. Entries stay queued until some call, from xWriteTrigger or from
        /// outside, finds them old enough. Exceptions are stored as the last error rather than
        /// thrown.
        /// </summary>
        public TurnOffOutput xBaseBackground()
        {
            TurnOffOutput voi_DisabledStruct = new TurnOffOutput(DateTime.Now, -1, 0);
            try
            {
                if (vgastruct_ToBeDisabled.Count > 0)
                {
                    TurnOffOutput vli_TurnOffOutput = (TurnOffOutput)vgastruct_ToBeDisabled[0];
                    // The comparison is strictly greater: an entry exactly 60 ms old waits for the
                    // next call.
                    if (DateTime.Now.Subtract(vli_TurnOffOutput.vpdate_TriggeredTime).TotalMilliseconds > vgci_DelayTime)
                    {
                        // Uses the vgb_UseCoils setting in force now, not the one in force when
                        // the bit was set.
                        if (vgb_UseCoils == true)
                        {
                            xModbusSetCoil(false, vli_TurnOffOutput.vpi_AxisNum, vli_TurnOffOutput.vpi_Offset);
                        }
                        else
                        {
                            xModbusSetBool(false, vli_TurnOffOutput.vpi_AxisNum, vli_TurnOffOutput.vpi_Offset);
                        }

                        // The entry is removed even when the clearing write returned false, so
                        // that clear is not sent again.
                        vgastruct_ToBeDisabled.RemoveAt(0);

                        // xWriteTrigger compares this entry with the bit it is about to cycle.
                        voi_DisabledStruct = vli_TurnOffOutput;
                    }
                }
                vgi_TrackBackground++;
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "xBaseBackground");
            }
            return voi_DisabledStruct;
        }

        public string xBaseReadDLLError()
        {
            // The Master's own error text wins when it is non-empty. Otherwise the last message
            // stored by xBaseShowMessage is returned.
            if (vguser_Modbus.vps_Error.Length == 0)
            {
                return vgs_LastErrorMessage;
            }
            else
            {
                return vguser_Modbus.vps_Error;
            }            
        }

        public bool xBaseClearDLLError()
        {
            // Both error sources are emptied, so xBaseReadDLLError returns an empty string until
            // the next failure.
            vgs_LastErrorMessage = "";
            vguser_Modbus.vps_Error = "";
            return true;
        }

        public bool xBaseReadConnected()
        {
            try
            {
                // Reports the Master's connected flag. An exception while reading it is stored and
                // reported as not connected.
                return vguser_Modbus.connected;
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "YaskawaControls - xBaseReadConnected");
                return false;
            }
        }

        /// <summary>
        /// DLL will display a caption of "Alert!"
        /// </summary>
        /// <param name="vis_Message"></param>
        public void xBaseShowMessage(string vis_Message)
        {
            xBaseShowMessage(vis_Message, "Alert!");
        }

        /// <summary>
        /// Save the last error to a global variable.
        /// </summary>
        /// <param name="vis_Message">Holds the message to be passed back to the main control it can
        /// then be read with a simple error message read.</param>
        /// <param name="vis_Caption">The place where the error occured</param>
        public void xBaseShowMessage(string vis_Message, string vis_Caption)
        {
            // Nothing is displayed. The text is stored as "caption - message" and replaces any
            // earlier one, so only the most recent failure survives for xBaseReadDLLError.
            vgs_LastErrorMessage = vis_Caption + " - " + vis_Message;
        }

        public void xBaseRecordMessage(string vis_Message)
        {
            xBaseRecordMessage(vis_Message, vgs_DataRecordingFileLoc);
        }
       
        public void xBaseRecordMessage(string vis_Message, string vis_FileNameLocation)
        {
            // Appends the message as one line to the file.
            try
            {
                // AppendAllText creates the file when it is absent. A missing folder or denied
                // access is caught and becomes the last error instead of throwing.
                File.AppendAllText(vis_FileNameLocation, vis_Message + Environment.NewLine);
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "xBaseRecordMessage");
            }
        }
        
        /// <summary>
        /// Converts the axis number found in integers to the axis number used by the integer controller.
        /// </summary>
        /// <returns>The integer-controller format version of the axis number</returns>
        int xBaseGetControllerAxisNumber(int vii_CommandedAxis)
        {
            // Maps caller axis numbers to zero-based controller indexes. 3, 4, 6, 7, 9 and 10 are
            // remapped to 0 through 5; any other number n gives n - 1, clamped at 0. So 5 gives 4,
            // 8 gives 7, 11 gives 10, and 0 or a negative gives 0. The result selects register
            // blocks, coil blocks and vgai_ControlInts entries, so it must stay below 17 wherever
            // the packed trigger word is used.
            int vi_Axis = 0;

            switch (vii_CommandedAxis)
            {
                case 3:
                    {
                        vi_Axis = 0;
                        break;
                    }
                case 4:
                    {
                        vi_Axis = 1;
                        break;
                    }
                case 6:
                    {
                        vi_Axis = 2;
                        break;
                    }
                case 7:
                    {
                        vi_Axis = 3;
                        break;
                    }
                case 9:
                    {
                        vi_Axis = 4;
                        break;
                    }
                case 10:
                    {
                        vi_Axis = 5;
                        break;
                    }
                default:
                    {
                        // Numbers without their own case shift down by one, for example 1 gives 0
                        // and 2 gives 1.
                        vi_Axis = vii_CommandedAxis-1;

                        // Keeps inputs of 0 or below from producing a negative register block or
                        // array index.
                        if (vi_Axis < 0)
                        {
                            vi_Axis = 0;
                        }

                        break;
                    }
            }
            return vi_Axis;
        }

        int xBaseGetControllerAxisSetNumber(int vii_CommandedSet)
        {
            // Axis sets use the same mapping as single axes, so set 3 addresses the block of index
            // 0.
            return xBaseGetControllerAxisNumber(vii_CommandedSet);
        }


        // ---------------------------------------------------
        // NEW FUNCTION CALLS
        // ---------------------------------------------------

        public bool xWriteSetIPAddress(string vis_IPAddress)
        {
            // The address is stored before connecting, so it is kept even if the connect fails.
            // Success means xModbusConnect returned exactly 1. The result passes through the
            // shared field vgb_ReturnBoolean.
            try
            {
                // Set the global memory for the ip address
                vgs_IPAddress = vis_IPAddress;

                // Connect to the new ip ddress
                vgb_ReturnBoolean = (xModbusConnect() == 1);
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "xWriteSetIPAddress");
                vgb_ReturnBoolean = false;
            }

            return vgb_ReturnBoolean;
        }

        

        public bool xWriteInterpolateAccel(int vii_axisSetNumber, float vif_Accel)
        {
            // Path acceleration is written into the axis block of the set's index. Set 3 maps to
            // index 0, so the float is written at 64 + 0 + 40 = 104.
            return xModbusSetReal(vif_Accel, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelPath);
        }

        public bool xWriteInterpolateVelocity(int vii_axisSetNumber, float vif_Speed)
        {
            // Same addressing as the path acceleration, at field offset 26.
            return xModbusSetReal(vif_Speed, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_VelocityPath);
        }

        public bool xClearPathQueue(int vii_axisSetNumber)
        {
            // Clears the path queue as a pulse: the bit goes on, the 40 ms sleep holds it, then it
            // is written off twice. Inside the cycle call, xWriteTrigger already sleeps 61 ms for
            // this edge-sensitive bit and may clear it through xBaseBackground before the explicit
            // off writes.
            bool vb_ReturnBool1 = xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_ClearPathQueue, (int)eeTriggerFunctionality.cycle);
            Thread.Sleep(40);
            // && short-circuits: if the cycle write failed, neither off write is sent and the bit
            // is left to the background queue.
            return vb_ReturnBool1 && xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_ClearPathQueue, (int)eeTriggerFunctionality.off) && xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_ClearPathQueue, (int)eeTriggerFunctionality.off);
        }

        public bool xAddPathQueueLine(int vii_axisSetNumber, float vif_xPos, float vif_yPos)
        {
            // The line end point goes into PathSegmentVar1 and PathSegmentVar2. The results of
            // these two writes are not part of the return value.
            xModbusSetReal(vif_xPos, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PathSegmentVar1);
            xModbusSetReal(vif_yPos, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PathSegmentVar2);

            // Same pulse pattern as xClearPathQueue, on the AddPathLine bit.
            bool vb_ReturnBool20 = xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_AddPathLine, (int)eeTriggerFunctionality.cycle);
            Thread.Sleep(40);

            return vb_ReturnBool20 && 
                    xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_AddPathLine, (int)eeTriggerFunctionality.off) && 
                    xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_AddPathLine, (int)eeTriggerFunctionality.off);
        }

        public bool xAddPathQueueArc(int vii_axisSetNumber, float vif_Radius, float vif_StartAngle, float vif_TraverseAngle)
        {
            // The arc parameters fill all three segment registers. Their results are used only in
            // the log line below.
            bool vb_returnBool1 = xModbusSetReal(vif_Radius, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PathSegmentVar1);
            bool vb_returnBool2 = xModbusSetReal(vif_StartAngle, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PathSegmentVar2);
            bool vb_returnBool3 = xModbusSetReal(vif_TraverseAngle, vgci_InitialOffset + xBaseGetControllerAxisSetNumber(vii_axisSetNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PathSegmentVar3);


            // Builds one log line per arc, for example "Axis = 2, Radius = 5(True), StartAngle =
            // 0(True), TraverseAngle = 90(True)". It uses the caller's set number, not the mapped
            // index.
            string vs_DetailedMessage = "Axis = " + vii_axisSetNumber.ToString() + ", ";
            vs_DetailedMessage = vs_DetailedMessage + "Radius = " + vif_Radius.ToString() + "(" + vb_returnBool1.ToString() + "), ";
            vs_DetailedMessage = vs_DetailedMessage + "StartAngle = " + vif_StartAngle.ToString() + "(" + vb_returnBool2.ToString() + "), ";
            vs_DetailedMessage = vs_DetailedMessage + "TraverseAngle = " + vif_TraverseAngle.ToString() + "(" + vb_returnBool3.ToString() + ")";

            // Written to the default recording file. A failed append only sets the last error and
            // does not stop the arc.
            xBaseRecordMessage(vs_DetailedMessage);

            // Same pulse as in xClearPathQueue. The return reflects only the trigger writes, not
            // the three parameter writes.
            bool vb_ReturnBool20 = xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_AddPathArc, (int)eeTriggerFunctionality.cycle);
            Thread.Sleep(40);

            return vb_ReturnBool20 && xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_AddPathArc, (int)eeTriggerFunctionality.off) && xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_AddPathArc, (int)eeTriggerFunctionality.off);
        }

        public bool xWriteMotionTriggerBuildQueue(int vii_AxisSetNumber)
        {
            // A single cycle pulse on QueueLoad. After the 61 ms sleep inside xWriteTrigger,
            // xBaseBackground clears the bit if its entry is the oldest one queued by then.
            return xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_AxisSetNumber), (int)eeWriteBitsOffset.vib_TriggerQueueLoad, (int)eeTriggerFunctionality.cycle);
        }
        
        /// <summary>
        /// Run the current queue of path segments. Trigger set to the given state.
        /// </summary>
        /// <param name="vii_axisSetNumber"></param>
        /// <returns></returns>
        public bool xRunPathQueue(int vii_axisSetNumber, bool vii_Trigger)
        {
            // true leaves the run bit set. false clears it, and the path-queue branch in
            // xWriteTrigger then writes an extra clear through the other bit path.
            return xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_TriggerPathQueue, vii_Trigger);
        }

        /// <summary>
        /// Run the current queue of path segments. Triggered on, then off.
        /// </summary>
        /// <param name="vii_axisSetNumber"></param>
        /// <returns></returns>
        public bool xRunPathQueue(int vii_axisSetNumber)
        {
            // Cycle pulse: the bit is set, and after 61 ms xBaseBackground may clear it. Because
            // the functionality is not on, the path-queue branch in xWriteTrigger also writes an
            // additional clear.
            return xWriteTrigger(xBaseGetControllerAxisSetNumber(vii_axisSetNumber), (int)eeWriteBitsOffset.vib_TriggerPathQueue, (int)eeTriggerFunctionality.cycle);
        }


        // ---------------------------------------------------
        // MOTION commands
        // ---------------------------------------------------

        /// <summary>
        /// Turn on/off servo
        /// </summary>
        /// <param name="vib_Value">True = On, False = Off</param>
        public bool xWriteMotionServoOn(int vii_AxisNumber, bool vib_Enable)
        {
            // Enable is written as a level, not a pulse: true sets the bit and leaves it set until
            // a call with false.
            return (xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_EnableAxis, vib_Enable));
        }
        
        /// <summary>
        /// Always clears the invert direction bit; the requested value is ignored.
        /// </summary>
        /// <param name="vii_AxisNumber"></param>
        /// <param name="vib_InvertDirection"></param>
        /// <returns></returns>
        public bool xWriteMotionInvertDirection(int vii_AxisNumber, bool vib_InvertDirection)
        {
            return (xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_InvertDirection, false));
        }
        
        /// <summary>
        /// Write to the numerator.
        /// </summary>
        /// <param name="vii_AxisNumber"></param>
        /// <param name="vii_Numerator"></param>
        public bool xWriteMotionScaleNumerator(int vii_AxisNumber, int vii_Numerator)
        {
            // Written as a four-byte integer at field offset 2 of the axis block, so it also fills
            // offset 3.
            return xModbusSetInteger(vii_Numerator, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vii_ScaleNumerator);
        }

        /// <summary>
        /// Write along the denominator line
        /// </summary>
        /// <param name="vii_AxisNumber"></param>
        /// <param name="vii_Denomenator"></param>
        public bool xWriteMotionScaleDenominator(int vii_AxisNumber, int vii_Denomenator)
        {
            // The same four-byte write at offset 4, covering offsets 4 and 5.
            return (xModbusSetInteger(vii_Denomenator, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vii_ScaleDenomenator));
        }

        /// <summary>
        /// Used to send max error to 7100
        /// </summary>
        /// <param name="vii_AxisNumber"></param>
        /// <param name="vii_MaxError"></param>
        public bool xWriteMotionMaxError(int vii_AxisNumber, int vii_MaxError)
        {
            // 7100 does not have max error concept
            return true;
        }

        // Set Velocity values ------------------------
        public bool xWriteMotionSetVelocityJog(int vii_AxisNumber, float vif_Velocity)
        {
            // Each velocity and acceleration setter writes one float into its own field of the
            // axis block. For axis 1 (index 0), the jog velocity goes to 64 + 0 + 28 = 92.
            return xModbusSetReal(vif_Velocity, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_VelocityJog);
        }

        public bool xWriteMotionSetVelocityAbsolute(int vii_AxisNumber, float vif_Velocity)
        {
            return (xModbusSetReal(vif_Velocity, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_VelocityAbsolute));
        }

        public bool xWriteMotionSetVelocityRelative(int vii_AxisNumber, float vif_Velocity)
        {
            return (xModbusSetReal(vif_Velocity, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_VelocityRelative));
        }

        public bool xWriteMotionSetVelocityTorque(int vii_AxisNumber, float vif_Velocity)
        {
            return (xModbusSetReal(vif_Velocity, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_VelocityTorque));
        }

        public bool xWriteMotionSetVelocityHome(int vii_AxisNumber, float vif_Velocity)
        {
            return (xModbusSetReal(vif_Velocity, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_VelocityHome));
        }

        public bool xWriteMotionSetVelocityHomeFinal(int vii_AxisNumber, float vif_Velocity)
        {
            // Always true, does nothing.
            return true;
        }

        // Set Accelerations ---------------------

        public bool xWriteMotionSetAccelerationsJog(int vii_AxisNumber, float vif_Acceleration)
        {
            // Jog acceleration for axis 2 (index 1) goes to 64 + 64 + 42 = 170.
            return xModbusSetReal(vif_Acceleration, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelJog);
        }

        public bool xWriteMotionSetAccelerationsAbsolute(int vii_AxisNumber, float vif_Acceleration)
        {
            return (xModbusSetReal(vif_Acceleration, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelAbsolute));
        }

        public bool xWriteMotionSetAccelerationsRelative(int vii_AxisNumber, float vif_Acceleration)
        {
            return (xModbusSetReal(vif_Acceleration, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelRelative));
        }

        public bool xWriteMotionSetAccelerationsTorque(int vii_AxisNumber, float vif_Acceleration)
        {
            return (xModbusSetReal(vif_Acceleration, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelTorque));
        }

        public bool xWriteMotionSetAccelerationsHome(int vii_AxisNumber, float vif_Acceleration)
        {
            return (xModbusSetReal(vif_Acceleration, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelHome));
        }

        public bool xWriteMotionSetAccelerationStop(int vii_AxisNumber, float vif_Acceleration)
        {
            return (xModbusSetReal(vif_Acceleration, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_AccelStop));
        }

        public bool xWriteMotionSetAbsolutePosition(int vii_AxisNumber, float vif_AbsolutePosition)
        {
            // Only stores the target. The move is started separately, when
            // xWriteMotionTriggerAbsolute sets the absolute trigger bit.
            return (xModbusSetReal(vif_AbsolutePosition, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PositionAbsolute));
        }

        public bool xWriteMotionSetRelativeDistance(int vii_AxisNumber, float vif_RelativePosition)
        {
            // The target for xWriteMotionTriggerRelative has its own field, so it does not
            // overwrite the absolute target.
            return (xModbusSetReal(vif_RelativePosition, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_PositionRelative));
        }

        public bool xWriteMotionSetTorque(int vii_AxisNumber, float vif_TorquePercentage)
        {
            // The torque percentage goes to the torque-mode limit field at offset 58. This is
            // separate from the overall integer limit at offset 10, which
            // xWriteMotionSetTorqueLimit writes.
            return (xModbusSetReal(vif_TorquePercentage, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_TorqueModeLimit));
        }


        // Triggers ------------------------
        public bool xWriteMotionTriggerSetOrigin(int vii_AxisNumber)
        {
            // Cycle pulse. SetOrigin is not in the edge-trigger list of xWriteTrigger, so there is
            // no 61 ms wait and the bit stays on until a later xBaseBackground call clears it.
            return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerSetOrigin, (int)eeTriggerFunctionality.cycle);
        }

        public bool xWriteMotionSetHomingTorque(int vii_AxisNumber, float torquePercentage)
        {
            // Homing torque goes to offset 56, separate from the torque-mode limit at 58.
            return (xModbusSetReal(torquePercentage, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_TorqueHome));
        }

        public bool xWriteMotionTriggerHome(int vii_AxisNumber)
        {
            // Cycle pulse on the home bit. Home is in the edge-trigger list, so xWriteTrigger
            // waits 61 ms and drains one queued entry before returning.
            return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerHome, (int)eeTriggerFunctionality.cycle);
        }

        ///<summary>
        ///Sets or clears the home trigger bit of the selected axis.
        ///</summary>
        public bool xWriteMotionTriggerSetHome(int vii_AxisNumber, bool vib_OnOff)
        {
            return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerHome, vib_OnOff);
        }

        public bool xWriteMotionTriggerJog(int vii_AxisNumber, bool vib_Run)
        {
            // Jog is written as a level: true sets the bit until a call with false clears it. No
            // queue entry or delay is involved.
            return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerJog, vib_Run);
        }

        public bool xWriteMotionTriggerMultiJog(string vis_AxisToTrigger, bool vib_Run)
        {
            // The axis string is read right to left, as in xWriteTriggerMulti. true sets and false
            // clears the jog bit of each selected axis.
            return (xWriteTriggerMulti(vis_AxisToTrigger, (int)eeWriteBitsOffset.vib_TriggerJog, vib_Run));
        }

        public bool xWriteMotionTriggerAbsolute(int vii_AxisNumber)
        {
            // Starts an absolute move and reports whether the axis was seen moving within 200 ms.
            // The whole sequence holds vpu_Lock. lock is reentrant, so the nested locks in
            // xWriteTrigger and xReadMotionStatus do not block. Other threads' locked calls wait
            // for the full sequence, several hundred milliseconds counting the 61 ms edge delays.
            bool vb_retval = false;

            lock (vpu_Lock)
            {
                // Get curStatus and set trigger off
                bool vb_Trigger = false;
                // The prior state comes from the device coil in coil mode, but from the cached
                // word in register mode.
                if (vgb_UseCoils)
                {
                    vb_Trigger = xModbusSetCoilGET(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute);
                }
                else
                {
                    vb_Trigger = xModbusSetBoolGET(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute);
                }

                // A bit that is already set is cleared first and held off for 40 ms, so the set
                // below is a new off-to-on change.
                if (vb_Trigger)
                {
                    xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute, false);

                    Thread.Sleep(40);
                }
                // Set as a level (on, not cycle), so nothing is queued. The explicit clear after
                // the wait ends the pulse.
                xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute, true);

                // Wait until the move starts, timeout in 200 milliseconds.  If the move fails to
                // start then we may simply be too close to the point we are attempting to move to
                DateTime o_Timeout = System.DateTime.Now;
                // 200 ms deadline. The loop polls every 10 ms, so it makes about 20 status reads
                // at most.
                o_Timeout = o_Timeout.AddMilliseconds(200);

                while ((vb_retval == false) && (o_Timeout.CompareTo(System.DateTime.Now) > 0))
                {
                    Thread.Sleep(10);
                    // Moving is bit 1, mask 2. A status that could not be read (negative) is not
                    // Moving.
                    vb_retval = (Math.Max(xReadMotionStatus(vii_AxisNumber), 0) & (int)Math.Pow(2, (int)eeReadMotionStatusFeedback.vob_Moving)) > 0;
                }

                // The trigger is cleared whether or not motion was seen.
                xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute, false);
               
            }
            return vb_retval;
        }

        public bool xWriteMotionTriggerAbsolute(int vii_AxisNumber, bool vib_Run)
        {
            // Level form: true sets and false clears the absolute trigger. It skips the
            // prior-state check and motion wait of the one-argument overload. Either value incurs
            // the 61 ms edge delay in xWriteTrigger.
            lock (vpu_Lock)
            {
                if (vib_Run)
                {
                    return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute, (int)eeTriggerFunctionality.on);
                }
                else
                {
                    return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute, (int)eeTriggerFunctionality.off);
                }
            }
        }

        public bool xWriteMotionTriggerMultiAbsolute(string vis_AxisToTrigger)
        {
            // Cycle pulse on the absolute trigger of each axis marked in the string. Unlike
            // xWriteMotionTriggerAbsolute(int), it neither clears an already-set bit first nor
            // waits for motion.
            return (xWriteTriggerMulti(vis_AxisToTrigger, (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute, (int)eeTriggerFunctionality.cycle));
        }

        public bool xWriteMotionTriggerRelative(int vii_AxisNumber)
        {
            // Same sequence as xWriteMotionTriggerAbsolute(int), on the relative trigger bit. The
            // target is the distance stored by xWriteMotionSetRelativeDistance.
            bool vb_retval = false;
            lock (vpu_Lock)
            {
                bool vb_Trigger = false;
                if (vgb_UseCoils)
                {
                    vb_Trigger = xModbusSetCoilGET(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative);
                }
                else
                {
                    vb_Trigger = xModbusSetBoolGET(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative);
                }

                if (vb_Trigger)
                {
                    xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative, false);

                    Thread.Sleep(40);
                }
                xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative, true);

                // Wait until the move starts, timeout in 200 milliseconds.  If the move fails to
                // start then we may simply be too close to the point we are attempting to move to
                DateTime o_Timeout = System.DateTime.Now;
                o_Timeout = o_Timeout.AddMilliseconds(200);

                while ((vb_retval == false) && (o_Timeout.CompareTo(System.DateTime.Now) > 0))
                {
                    Thread.Sleep(10);
                    // Mask 2 is the Moving bit. A negative status, meaning a failed read, counts
                    // as not moving.
                    vb_retval = (Math.Max(xReadMotionStatus(vii_AxisNumber), 0) & (int)Math.Pow(2, (int)eeReadMotionStatusFeedback.vob_Moving)) > 0;
                }

                xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative, false);

            }
            return vb_retval;
        }

        public bool xWriteMotionTriggerRelative(int vii_AxisNumber, bool vib_Run)
        {
            lock (vpu_Lock)
            {
                if (vib_Run)
                {
                    return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative, (int)eeTriggerFunctionality.on);
                }
                else
                {
                    return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerMoveRelative, (int)eeTriggerFunctionality.off);
                }
            }
        }

        public bool xWriteMotionTriggerMultiRelative(string vis_AxisToTrigger)
        {
            return (xWriteTriggerMulti(vis_AxisToTrigger, (int)eeWriteBitsOffset.vib_TriggerMoveRelative, (int)eeTriggerFunctionality.cycle));
        }

        public bool xWriteMotionTriggerTorque(int vii_AxisNumber, bool vib_Run)
        {
            // Torque mode is written as a level. It is not in the edge-trigger list, so there is
            // no delay.
            return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerTorqueMode, vib_Run);
        }


        public bool xWriteMotionStop(int vii_AxisNumber)
        {
            // Cycle pulse with no wait. TriggerStop is outside the edge-trigger list, so the stop
            // bit stays on until a later xBaseBackground call clears it.
            return xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerStop, (int)eeTriggerFunctionality.cycle);
        }

        public bool xWriteMotionMultiStop(string vis_AxisToTrigger)
        {
            return xWriteTriggerMulti(vis_AxisToTrigger, (int)eeWriteBitsOffset.vib_TriggerStop, (int)eeTriggerFunctionality.cycle);
        }

        public bool xWriteMotionSetOrigin(int vii_AxisNumber, float vif_OriginSetPoint)
        {
            // Only stores the origin value. The SetOrigin bit is pulsed separately, by
            // xWriteMotionTriggerSetOrigin.
            return (xModbusSetReal(vif_OriginSetPoint, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vif_OriginPosition));
        }

        

        private bool xWriteTriggerMulti(string vis_AxisToTrigger, int vii_Offset, bool vib_TriggerState)
        {
            // Converts true or false into on or off. This overload never produces a cycle.
            int vi_TriggerSetState = (int)eeTriggerFunctionality.off;
            
            if (vib_TriggerState == true)
            {
                vi_TriggerSetState = (int)eeTriggerFunctionality.on;
            }
            return xWriteTriggerMulti(vis_AxisToTrigger, vii_Offset, vi_TriggerSetState);
        }

        private bool xWriteTriggerMulti(string vis_AxisToTrigger, int vii_Offset, int vii_TriggerFunctionality)
        {
            // Starts true and ANDs in each selected axis's result. The non-short-circuit & keeps
            // writing the remaining axes after one fails. An empty string selects nothing and
            // returns true.
            bool vb_ReturnBool = true;
            int vi_AxisCounterForDLL = 1;
            // Walks the string from its last character: the rightmost character is axis 1, the
            // next is axis 2, and so on. For "1001", axes 1 and 4 are triggered, at indexes 0 and
            // 1. Only the character '1' selects an axis; any other character skips it. A null
            // string throws.
            while (vis_AxisToTrigger.Length > 0)
            {
                if (vis_AxisToTrigger.Substring(vis_AxisToTrigger.Length - 1, 1) == "1")
                {
                    vb_ReturnBool = vb_ReturnBool & xWriteTrigger(xBaseGetControllerAxisNumber(vi_AxisCounterForDLL), vii_Offset,vii_TriggerFunctionality);
                }
                vi_AxisCounterForDLL++;
                // Drops the character just handled, so the loop ends once the string is empty.
                vis_AxisToTrigger = vis_AxisToTrigger.Substring(0, vis_AxisToTrigger.Length - 1);
            }
            return vb_ReturnBool;
        }
        
        private bool xWriteTrigger(int vii_AxisNumber, int vii_Offset, bool vib_TriggerState)
        {
            // Bool overload: maps the value to on or off, never cycle, then defers to the int
            // overload under the same reentrant lock.
            lock (vpu_Lock)
            {
                int vi_TriggerState = (int)eeTriggerFunctionality.off;
            
                if (vib_TriggerState == true)
                {
                    vi_TriggerState = (int)eeTriggerFunctionality.on;
                }

                return xWriteTrigger(vii_AxisNumber, vii_Offset, vi_TriggerState);
            }
        }

        private bool xWriteTrigger(int vii_AxisNumber, int vii_Offset, int vii_TriggerFunctionality)
        {
            // Central trigger writer; it takes an already-mapped controller index. For cycle, it
            // first drains one aged entry, and if that entry was this same bit it sleeps 30 ms so
            // the bit stays off before going on again. It then writes the bit and queues cycle
            // bits for xBaseBackground. For edge-sensitive triggers it also sleeps 61 ms and
            // drains the queue again.
            lock (vpu_Lock)
            {
                // If the trigger functionality is offset and this bit is in the offset list and has not been triggered then
                // wait the amount of time for it to be triggered
                if ((vii_TriggerFunctionality == (int)eeTriggerFunctionality.cycle) )
                {
                    // Get the status of the background through removing the must be triggered values
                    TurnOffOutput voi_DisabledStruct = xBaseBackground();
                    if ( (voi_DisabledStruct.vpi_AxisNum == vii_AxisNumber) && (voi_DisabledStruct.vpi_Offset == vii_Offset))
                    {
                        Thread.Sleep(30);
                    }
                }
            
                bool vb_Result = false;
                
                if (vgb_UseCoils)
                {
                    // Any functionality other than off, including cycle, writes the bit as set.
                    vb_Result = xModbusSetCoil((vii_TriggerFunctionality != (int)eeTriggerFunctionality.off), vii_AxisNumber, vii_Offset);
                }
                else
                {
                    vb_Result = xModbusSetBool((vii_TriggerFunctionality != (int)eeTriggerFunctionality.off), vii_AxisNumber, vii_Offset);
                }

                // Disable the proper variables
                if (vii_TriggerFunctionality == (int)eeTriggerFunctionality.cycle)
                {
                    // Queued even when the write above failed, so xBaseBackground still sends the
                    // clear later.
                    vgastruct_ToBeDisabled.Add(new TurnOffOutput(DateTime.Now, vii_AxisNumber, vii_Offset));
                }

                // Breaking because it is an offset trigger that has not yet triggered
                // Example being trigger home
                switch (vii_Offset)
                {
                    // Edge-sensitive triggers: for any functionality, including off, the call
                    // sleeps vgci_DelayTime + 1 = 61 ms and then calls xBaseBackground. That makes
                    // a cycle entry queued just now old enough to clear, if it is at the head of
                    // the queue.
                    case (int)eeWriteBitsOffset.vib_TriggerMoveAbsolute:
                    case (int)eeWriteBitsOffset.vib_TriggerMoveRelative:
                    case (int)eeWriteBitsOffset.vib_TriggerHome:
                    case (int)eeWriteBitsOffset.vib_AddPathLine:
                    case (int)eeWriteBitsOffset.vib_AddPathArc:
                    case (int)eeWriteBitsOffset.vib_TriggerQueueLoad:
                    case (int)eeWriteBitsOffset.vib_ClearPathQueue:
                    case (int)eeWriteBitsOffset.vib_TriggerPathQueue:
                    {
                        Thread.Sleep(vgci_DelayTime + 1);
                        xBaseBackground();

                        // path queue trigger bits need to be taken off in a certain way
                        if (vii_Offset == (int)eeWriteBitsOffset.vib_TriggerPathQueue && (vii_TriggerFunctionality != (int)eeTriggerFunctionality.on))
                        {
                            // Extra clear for the path-queue run bit whenever it was not set as a
                            // level. In coil mode this clears the bit in the packed register word,
                            // twice; in register mode it clears the coil.
                            if (vgb_UseCoils)
                            {
                                xModbusSetBool(false, vii_AxisNumber, vii_Offset);
                                xModbusSetBool(false, vii_AxisNumber, vii_Offset);
                            }
                            else
                            {
                                xModbusSetCoil(false, vii_AxisNumber, vii_Offset);
                            }
                            
                        }

                        break;
                    }
                }

                // Only the main write decides the result. The queue handling and the path-queue
                // clears do not affect it.
                return vb_Result;
            }
        }

        public bool xWriteMotionSetTorqueLimit(int vii_AxisNumber, int vii_TorqueLimit)
        {
            // The overall torque limit is written as a four-byte integer at offset 10, covering
            // offsets 10 and 11.
            return xModbusSetInteger(vii_TorqueLimit, vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeWriteRegisterOffset.vii_OverallTorqueLimit);
        }

        /// <summary>
        /// Sets the direction bit for the actual number file.
        /// </summary>
        /// <param name="vii_AxisNumber">Axis Number 1-10</param>
        /// <param name="vib_ReverseDirection">False for Left, for true right</param>
        /// <returns>True or false based on success</returns>
        public bool xWriteMotionSetDirectionBit(int vii_AxisNumber, bool vib_ReverseDirection)
        {
            // Sets the invert-direction bit to the requested value, then raises the direction-set
            // trigger and waits up to 15 s for completion or error. Returns true only when bit 11
            // (mask 2048) appears before the deadline. Unlike xWriteMotionInvertDirection, which
            // writes false, this writes the caller's value. There is no outer lock, so other
            // threads' calls can interleave between its steps.
            bool vb_ReturnValue = false;

            // Step marker included in the error text. For example, "(10) ..." points at the status
            // read inside the polling loop.
            int broken = 1;

            try
            {
                broken = 2;

                // Set the reverse direction trigger like normal
                xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_InvertDirection, vib_ReverseDirection);

                broken = 3;

                // Offset trigger first checking old status to see if we need to reset
                bool vb_Result = false;
                // Prior state of the direction-set trigger, read from the device coil in coil mode
                // or from the cached word otherwise.
                if (vgb_UseCoils)
                {
                    vb_Result = xModbusSetCoilGET(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerDirectionBitSet);
                }
                else
                {
                    vb_Result = xModbusSetBoolGET(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerDirectionBitSet);
                }
                // A set trigger is cleared and held off for 40 ms, so the set below is a new
                // off-to-on change.
                if (vb_Result)
                {
                    broken = 4;
                    xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerDirectionBitSet, (int)eeTriggerFunctionality.off);
                    broken = 5;
                    Thread.Sleep(40);
                }

                broken = 6;

                // Write the trigger now
                xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerDirectionBitSet, (int)eeTriggerFunctionality.on);

                broken = 7;

                // Wait until the status word returns complete or error
                DateTime o_Timeout = System.DateTime.Now;
                // 15 s deadline, polled every 10 ms.
                o_Timeout = o_Timeout.AddMilliseconds(15000);
                
                bool vb_DirectionError = false;
                
                broken = 8;

                while ((vb_ReturnValue == false) && // Still in loop because not changed yet
                        (vb_DirectionError == false) && // Still in loop because error yet
                        ( o_Timeout.CompareTo(System.DateTime.Now) > 0))    // Not timed out yet
                {
                    broken = 9;

                    // Wait before we begin checking for event complete bit
                    Thread.Sleep(10);

                    broken = 10;
                    // Get the status word
                    int vi_StatusWord = xReadMotionStatus(vii_AxisNumber);

                    broken = 11;

                    // Don't continue if we could not read the status word, try again
                    if (vi_StatusWord >= 0)
                    {
                        // Mask 2048 (bit 11) marks completion. Both bits are taken from the same
                        // status word.
                        vb_ReturnValue = (vi_StatusWord & (int)Math.Pow(2, (int)eeReadMotionStatusFeedback.vob_DirectionBitWriteComplete)) > 0;
                        broken = 12;
                        // Mask 4096 (bit 12) ends the loop. If both bits are set in one word, the
                        // result is still true.
                        vb_DirectionError = (vi_StatusWord & (int)Math.Pow(2, (int)eeReadMotionStatusFeedback.vob_DirectionBitWriteError)) > 0;
                        broken = 13;
                    }
                }
            }
            catch (Exception e)
            {
                // A failure records the step marker and falls through, so the trigger is still
                // cleared below.
                xBaseShowMessage("(" + broken + ") " + e.Message, "YaskawaControlsClass - xWriteMotionSetDirectionBit");
            }
            
            // Reset the trip bit
            xWriteTrigger(xBaseGetControllerAxisNumber(vii_AxisNumber), (int)eeWriteBitsOffset.vib_TriggerDirectionBitSet, (int)eeTriggerFunctionality.off);

            // false on the error bit, on timeout or after an exception. Any exception text is
            // available through xBaseReadDLLError.
            return vb_ReturnValue;
        }

        public bool xModbusSetCoil(bool vib_Value, int vii_WhichAxis, int vii_BitOffset)
        {
            // Coil address for a controller index and bit: index 1, bit 1 gives 1 * 32 + 1 = 33.
            return (xModbusSetCoil(vib_Value, (vii_WhichAxis * vgci_CoilOffsetPerAxis) + vii_BitOffset));
        }      

        public bool xModbusSetCoil(bool vib_Value, int vii_BitOffset)
        {
            bool vb_ReturnBool = false;

            try
            {
                byte[] byt_Feedback = new byte[4];
                // Success only means WriteSingleCoils did not throw. The reply bytes in
                // byt_Feedback are not checked.
                vguser_Modbus.WriteSingleCoils(vgi_WriteId, (ushort)vii_BitOffset, vib_Value, ref byt_Feedback);
                vb_ReturnBool = true;

            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "YaskawaController - xModbusSetCoil");
            }

            return vb_ReturnBool;
        }

        public bool xModbusSetCoilGET(int vii_WhichAxis, int vii_WhichBit)
        {
            bool result = false;
            try
            {
                // Same address layout as xModbusSetCoil. A sum outside 0 to 65535 wraps when cast
                // to ushort.
                ushort vi_WhichBit = (ushort)(vii_WhichAxis * vgci_CoilOffsetPerAxis + vii_WhichBit);
                byte[] vbyt_Feedback = new byte[4];
                // Reads one coil into a four-byte buffer passed by ref.
                vguser_Modbus.ReadCoils(vgi_WriteId, vi_WhichBit, 1, ref vbyt_Feedback, 1);
                
                // Returns true if any byte of the returned buffer is non-zero. A read that throws
                // leaves the result false.
                for (int vii_ArrayIndex = 0; vii_ArrayIndex < vbyt_Feedback.Length; vii_ArrayIndex++)
                {
                    result = (result || vbyt_Feedback[vii_ArrayIndex] > 0);
                }
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "xModbusSetCoilGet()");
            }

            return result;
        }

        /// <summary>
        /// Writes an output coil in the I/O block area.
        /// </summary>
        /// <param name="vii_whichBlock"></param>
        /// <param name="vii_WhichOutput"></param>
        /// <param name="vib_State"></param>
        public bool xWriteIO(int vii_whichBlock, int vii_WhichOutput, bool vib_State)
        {
            // I/O coils start after 15 axis blocks of 32 coils each. Block 1, output 3 gives 32 +
            // 480 + 3 = 515.
            int vi_WhichBit = (vii_whichBlock * 32) + (15 * vgci_CoilOffsetPerAxis) + vii_WhichOutput;
            return xModbusSetCoil(vib_State, vi_WhichBit);
        }

        public bool xWriteTurnAllCoilsOff()
        {
            bool vb_Result = false;

            try
            {
                // Clears coils 0 through 511, sixteen blocks of 32. That covers the axis blocks
                // and I/O block 0 at 480; higher I/O blocks are left as they are.
                for (int vi_CoilIndex = 0; vi_CoilIndex < (vgci_CoilOffsetPerAxis * 16); vi_CoilIndex++)
                {
                    xModbusSetCoil(false, vi_CoilIndex);
                }


                // Each coil write catches its own failures, so this reports true even when some
                // coils failed. Their last error text remains.
                vb_Result = true;
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "xWriteTurnAllCoilsOff");
            }

            return vb_Result;

        }

        public void xBaseUseCoils(bool vib_SetUseCoils)
        {
            // Switches the trigger path for all later calls, including the clears of entries
            // already queued.
            vgb_UseCoils = vib_SetUseCoils;
        }

        public float xReadMotionPosition(int vii_AxisNumber)
        {
            lock (vpu_Lock)
            {
                // Reads the two-register float at offset 12 of the axis's read block. A failed
                // read returns -1, the same value as a real -1.0 position, so xBaseReadDLLError is
                // what tells the two apart.
                return xModbusReadReal(vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeReadRegisterAxisOffset.vof_MotionFeedbackPosition);
            }
        }

        public float xReadMotionTorque(int vii_AxisNumber)
        {
            lock (vpu_Lock)
            {
                return xModbusReadReal(vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeReadRegisterAxisOffset.vof_MotionFeedbackTorque);
            }
        }

        public float xReadMotionVelocity(int vii_AxisNumber)
        {
            lock (vpu_Lock)
            {
                return xModbusReadReal(vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeReadRegisterAxisOffset.vof_MotionFeedbackVelocity);
            }
        }

        public int xReadMotionErrorCode(int vii_AxisNumber)
        {
            lock (vpu_Lock)
            {
                // The error code is one word at offset 2, returned as a signed 16-bit value. A
                // negative result can also mean the read failed.
                return (xModbusReadInteger(vgci_InitialOffset + xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis + (int)eeReadRegisterAxisOffset.voi_ErrorCode, 1));
            }
        }


        /// <summary>
        /// Reads the status word of the requested axis that is based on a binary mask.
        /// </summary>
        /// <param name="vii_AxisNumber">The axis number of the DLL to read the status word of</param>
        /// <returns>The returned status word.</returns>
        public int xReadMotionStatus(int vii_AxisNumber)
        {
            // Starts at -1, so an exception outside xModbusReadInteger also yields a negative
            // value.
            int retval = -1;

            lock (vpu_Lock)
            {
                int broken = 1;
                try
                {
                    // Status register address is 64 + index * 64 + 0, so axis 4 reads register
                    // 128.
                    int vi_StatusRegister = vgci_InitialOffset;
                    broken = 2;

                    vi_StatusRegister += (xBaseGetControllerAxisNumber(vii_AxisNumber) * vgci_OffsetPerAxis);
                    broken = 3;

                    vi_StatusRegister += (int) eeReadRegisterAxisOffset.voi_StatusBits;
                    broken = 4;
                    // Requests two words, but xModbusReadInteger converts only the first, so the
                    // result is a signed 16-bit status.
                    retval = xModbusReadInteger(vi_StatusRegister, 2);
                    broken = 5;
                    // If the status word was out of range reread it
                    if ((retval < 0) || (retval > vgci_HighestPossibleStatusValue))
                    {
                        // One reread when the value is negative or above 2,097,152; a second bad
                        // value is returned as it is. The result always fits in 16 bits, so only
                        // the negative case can cause the reread. That case also covers a status
                        // word with bit 15 set.
                        retval = xModbusReadInteger(vi_StatusRegister, 2);
                    }
                }
                catch (Exception e)
                {
                    xBaseShowMessage("(" + broken + ") " + e.Message, "xReadMotionStatus");
                }
            }
            return retval;
        }

        // ---------------------------------------------------
        // FUNCTION calls
        // ---------------------------------------------------


        /// <summary>
        /// Connect to the server.
        /// </summary>
        /// <returns>If returns -1 from the dll, then there was a problem connecting to address.</returns>
        public int xModbusConnect()
        {
            // The response handler is attached on the first connect only, so repeated connects and
            // IP changes reuse it.
            if (vgb_FirstConnection == true)
            {
                // This only gets fired once at the creation of the object
                vguser_Modbus.OnResponseData += new Master.ResponseData(vguser_Modbus_OnResponseData);
            }
            vgb_FirstConnection = false;

            // Port 502 is the standard Modbus TCP port. The Master's return code is passed through
            // unchanged.
            return (vguser_Modbus.connect(vgs_IPAddress, 502));
        }

        /// <summary>
        /// Disconnect all the connections on close.
        /// </summary>
        public void xModbusDisconnect()
        {
            // The response handler stays attached, ready for a later xModbusConnect.
            vguser_Modbus.disconnect();
        }

        public void vguser_Modbus_OnResponseData(ushort vii_ID, byte vii_Function, byte[] viaby_Data)
        {
            // Keeps only the latest reply payload, replacing the array reference rather than
            // copying into it.
            vgai_FeedbackIntegers = viaby_Data;
        }


        #region Writing Numbers

        /// <summary>
        /// Write the integer to the modbus register using stored ip and port.
        /// </summary>
        /// <param name="vii_IntegerToSend">The int8 integer to serialize and send over to modbus</param>
        /// <param name="vii_IntegerRegisterOffset">The register location on the modbus server to write the integer value to.</param>
        /// <returns>True or False decided by any exceptions found during writing process.</returns>
        public bool xModbusSetInteger(int vii_IntegerToSend, int vii_IntegerRegisterOffset)
        {
            // Sends the full 32-bit int as four bytes, so the write covers the target register and
            // the next one.
            bool return_boolean = false;

            try
            {
                // On a little-endian host, GetBytes puts the least significant byte first: 5
                // becomes 05 00 00 00.
                byte[] vaibyt_IntegerSerialized = System.BitConverter.GetBytes(vii_IntegerToSend);

                // Switch the bytes here depending on the way our PLCs work.
                byte vibyt_Place = vaibyt_IntegerSerialized[1];
                // Swaps the bytes inside each 16-bit half, so 5 becomes 00 05 00 00. The low word
                // 0x0005 goes first with its high byte leading, followed by the high word 0x0000.
                vaibyt_IntegerSerialized[1] = vaibyt_IntegerSerialized[0];
                vaibyt_IntegerSerialized[0] = vibyt_Place;

                // Always true for the four bytes of an int; the check only guards the second swap.
                if (vaibyt_IntegerSerialized.Length > 2)
                {
                    vibyt_Place = vaibyt_IntegerSerialized[3];
                    vaibyt_IntegerSerialized[3] = vaibyt_IntegerSerialized[2];
                    vaibyt_IntegerSerialized[2] = vibyt_Place;
                }

                // Convert.ToUInt16 throws OverflowException for an offset outside 0 to 65535. That
                // is caught below and reported as false.
                vguser_Modbus.WriteMultipleRegister(vgi_WriteId, Convert.ToUInt16(vii_IntegerRegisterOffset), vaibyt_IntegerSerialized);

                return_boolean = true;
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "YaskawaControls - xModbusSetInteger");
                return_boolean = false;
            }
            return return_boolean;
        }

        /// <summary>
        /// Write the float to the modbus register using stored ip and port.
        /// </summary>
        /// <param name="vif_FloatToSend">The float32 float to serialize and send over to modbus</param>
        /// <param name="vii_FloatRegisterOffset">The register location on the modbus server to write the float value to.</param>
        /// <returns>True or False decided by any exceptions found during writing process.</returns>
        public bool xModbusSetReal(float vif_FloatToSend, int vii_FloatRegisterOffset)
        {
            bool return_boolean = false;

            try
            {
                // Same word layout as xModbusSetInteger. 1.0f is 00 00 80 3F on a little-endian
                // host and is sent as 00 00 3F 80: low word first, each word high byte first.
                byte[] vaibyt_FloatSerialized = BitConverter.GetBytes(vif_FloatToSend);

                // Switch the bytes here depending on the way our PLCs work.
                byte vibyt_Place = vaibyt_FloatSerialized[3];
                vaibyt_FloatSerialized[3] = vaibyt_FloatSerialized[2];
                vaibyt_FloatSerialized[2] = vibyt_Place;

                vibyt_Place = vaibyt_FloatSerialized[1];
                vaibyt_FloatSerialized[1] = vaibyt_FloatSerialized[0];
                vaibyt_FloatSerialized[0] = vibyt_Place;

                // Two registers: for 1.0f, the target register gets 0x0000 and the next one gets
                // 0x3F80.
                vguser_Modbus.WriteMultipleRegister(vgi_WriteId, Convert.ToUInt16(vii_FloatRegisterOffset), vaibyt_FloatSerialized);

                return_boolean = true;
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "YaskawaController - xModbusSetReal");
                return_boolean = false;
            }

            return return_boolean;
        }

        #endregion Writing Numbers

        #region Reading Numbers


        /// <summary>
        /// Requests vii_NumberOfWords words but converts only the first two bytes into a signed
        /// 16-bit value.
        /// </summary>
        public int xModbusReadInteger(int vii_IntegerRegisterOffset, int vii_NumberOfWords)
        {
            
            
            // Negative returns are failure codes: -1 for a failed read or no buffer, -2 for a
            // failure while converting, -3 for an outer failure. xWriteMotionSetDirectionBit and
            // the move waits treat any negative result as an unread status.
            int broken = 1;
            try
            {
                int NumberOfBytes = (2 * vii_NumberOfWords);
                broken = 2;
                broken = 3;

                byte[] vaibyt_ReturnSerializedValue = new byte[NumberOfBytes];
                broken = 4;

                try
                {
                    broken = 5;
                    try
                    {
                        // The buffer is passed by ref, so the null and length checks below apply
                        // to whatever array the Master leaves in it.
                        vguser_Modbus.ReadInputRegister(vgi_WriteId, Convert.ToUInt16(vii_IntegerRegisterOffset), (ushort)vii_NumberOfWords, ref vaibyt_ReturnSerializedValue, 1);
                    }
                    catch (Exception e)
                    {
                        xBaseShowMessage(e.Message, "xModbusReadInteger - vguser_Modbus.ReadInputRegister1");
                        return -1;
                    }

                    broken = 6;
                    // Switch the bytes here depending on the old vs. new plc.
                    if (vaibyt_ReturnSerializedValue != null)
                    {
                        // Swaps the bytes within the first word, then within the second word when
                        // present. With one word, only the first swap runs.
                        byte vibyt_Place = vaibyt_ReturnSerializedValue[1];
                        broken = 7;
                        try
                        {
                            vaibyt_ReturnSerializedValue[1] = vaibyt_ReturnSerializedValue[0];
                            vaibyt_ReturnSerializedValue[0] = vibyt_Place;
                        }
                        catch (Exception e)
                        {
                            xBaseShowMessage(e.Message + " (first two bytes)", "xModbusReadInteger - vguser_Modbus.ReadInputRegister2");
                        }

                        broken = 8;
                        try
                        {
                            if (vaibyt_ReturnSerializedValue.Length > 2)
                            {
                                vibyt_Place = vaibyt_ReturnSerializedValue[3];
                                vaibyt_ReturnSerializedValue[3] = vaibyt_ReturnSerializedValue[2];
                                vaibyt_ReturnSerializedValue[2] = vibyt_Place;
                            }
                        }
                        catch (Exception e)
                        {
                            xBaseShowMessage(e.Message + " (second two bytes)", "xModbusReadInteger - vguser_Modbus.ReadInputRegister3");
                        }

                        // ToInt16 reads bytes 0 and 1 only, so a second word is swapped but
                        // discarded. Values of 0x8000 and above come back negative.
                        broken = 9;

                        // Serialize this into the correct object type
                        return System.BitConverter.ToInt16(vaibyt_ReturnSerializedValue, 0);

                    }
                    else
                    {
                        // Fail
                        return -1;
                    }


                }
                catch (Exception e)
                {
                    xBaseShowMessage(e.Message + " (" + vii_NumberOfWords + " - " + vaibyt_ReturnSerializedValue.Length + ")", "YaskawaControls - xModbusReadInteger");
                    return -2;
                }
            }
            catch (Exception e)
            {
                xBaseShowMessage("(" + broken + ") " + e.Message, "YaskawaControls - xModbusReadInteger - OuterMost");
                return -3;
            }
        }

        /// <summary>
        /// Reads two registers as a float, using the same per-word byte swap that xModbusSetReal
        /// applies; the swap undoes itself. Any failure returns -1 and stores the error text.
        /// </summary>
        public Single xModbusReadReal(int vii_IntegerRegisterOffset)
        {
            try
            {
                // Modbus naturally does not support the float32 type so we read as 4 bytes,
                // swap bits, and pass back as a float32
                byte[] vaibyt_ReturnSerializedValue = new byte[4];

                try
                {
                    vguser_Modbus.ReadInputRegister(vgi_WriteId, Convert.ToUInt16(vii_IntegerRegisterOffset), 2, ref vaibyt_ReturnSerializedValue, 1);
                }
                catch (Exception e)
                {
                    xBaseShowMessage(e.Message, "xModbusReadInteger - vguser_Modbus.ReadInputRegister");
                    return -1;
                }
                        
                // Switch the bytes here depending on the way our PLCs work.
                byte vby_Place = vaibyt_ReturnSerializedValue[3];
                vaibyt_ReturnSerializedValue[3] = vaibyt_ReturnSerializedValue[2];
                vaibyt_ReturnSerializedValue[2] = vby_Place;

                vby_Place = vaibyt_ReturnSerializedValue[1];
                vaibyt_ReturnSerializedValue[1] = vaibyt_ReturnSerializedValue[0];
                vaibyt_ReturnSerializedValue[0] = vby_Place;


                // Serialize this into the correct object type
                return BitConverter.ToSingle(vaibyt_ReturnSerializedValue, 0);
            }
            catch (Exception e)
            {
                xBaseShowMessage(e.Message, "YaskawaControls - xModbusReadInteger");
                return -1;
            }
        }

        #endregion Reading Numbers

        #region Modbus Helper Functions

        /// <summary>
        /// Updates one bit of the cached packed word for a controller index, then writes the whole
        /// word to that axis's trigger register at 64 + index * 64. Setting bit 1 on index 1,
        /// starting from 0, stores 2 and writes it to register 128. The cache changes even if the
        /// write fails, so xModbusSetBoolGET then reports the new state.
        /// </summary>
        public bool xModbusSetBool(bool vib_Value, int vii_WhichAxis, int vii_BitOffset)
        {
            // What 32 bit integer are we currently working with?
            // Get the newly formated offset 32 bit integer
            int vii_NewBinaryValue = Convert.ToInt32(Math.Pow(2, vii_BitOffset));

            // Does the caller want this True or False?
            if (vib_Value == true)
            {
                // True
                vgai_ControlInts[vii_WhichAxis] = vgai_ControlInts[vii_WhichAxis] | vii_NewBinaryValue;
            }
            else
            {
                // False
                vgai_ControlInts[vii_WhichAxis] = vgai_ControlInts[vii_WhichAxis] & (~vii_NewBinaryValue);
            }

            return (xModbusSetInteger(vgai_ControlInts[vii_WhichAxis], vgci_InitialOffset + ((vii_WhichAxis) * vgci_OffsetPerAxis)));
        }

        /// <summary>
        /// Answers from the cached word only, with no Modbus read, so it reflects what this
        /// instance last wrote.
        /// </summary>
        public bool xModbusSetBoolGET(int vii_WhichAxis, int vii_BitOffset)
        {
            // Get the newly formated offset 32 bit integer
            int vii_NewBinaryValue = Convert.ToInt32(Math.Pow(2, vii_BitOffset));

            return ((vii_NewBinaryValue & vgai_ControlInts[vii_WhichAxis]) > 0);
            
        }

        /// <summary>
        /// Read an integer value from modbus sent on the 32-bit integer offset. 
        /// </summary>
        /// <param name="vii_IntegerRegisterOffset">The 32 bit register location to read from.</param>
        /// <returns>0 or 1</returns>
        public bool xModbusReadBool(int vii_IntegerRegisterOffset, int vii_WhichBit)
        {
            // vii_WhichBit is used as a mask, not a bit index: pass 4 to test bit 2. A failed read
            // (negative) is false.
            return ((Math.Max(xModbusReadInteger(vii_IntegerRegisterOffset, 1), 0) & vii_WhichBit) > 0);
        }

        #endregion Modbus Helper Functions
    }
}
