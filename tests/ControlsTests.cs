using System;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DorreNo
{
    /// <summary>
    /// Each test holds the class as a host does, through iInterface, connected to the controller
    /// stand-in on 127.0.0.1:502, and reads what arrives in the stand-in's tables and output.
    /// Controller axis n's block starts at register 64 + 64n.
    /// </summary>
    public class ControlsTests : IDisposable
    {
        /// <summary>
        /// Static, so the listener is started once for the run; starting another on port 502 would
        /// fail to bind while this one listens.
        /// </summary>
        private static ControllerStandIn vgu_Controller = xStartController();
        private StringWriter vgu_Output = new StringWriter();
        private iInterface vgu_Controls = new YaskawaControlsClass();

        private static ControllerStandIn xStartController()
        {
            ControllerStandIn vu_Controller = new ControllerStandIn();
            vu_Controller.xStart(502);
            return vu_Controller;
        }

        public ControlsTests()
        {
            // Values left by an earlier test, such as a moving or complete status word, would
            // otherwise end a wait early or change an expected word.
            Array.Clear(vgu_Controller.vpab_Coils, 0, 65536);
            Array.Clear(vgu_Controller.vpai_HoldingRegisters, 0, 65536);
            Array.Clear(vgu_Controller.vpai_InputRegisters, 0, 65536);
            Console.SetOut(vgu_Output);
            Assert.True(vgu_Controls.xWriteSetIPAddress("127.0.0.1"));
        }

        public void Dispose()
        {
            vgu_Controls.xModbusDisconnect();
        }

        // Two registers, low word first.
        private static int xHeldInteger(int vii_Register)
        {
            // Example: register 66 = 0x2345 and register 67 = 0x0001 give 0x12345.
            return vgu_Controller.vpai_HoldingRegisters[vii_Register] | (vgu_Controller.vpai_HoldingRegisters[vii_Register + 1] << 16);
        }

        private static float xHeldReal(int vii_Register)
        {
            // Reinterprets the 32 bits as a float: 0x3F800000 gives 1.0. GetBytes and ToSingle use
            // the same byte order, so only the bits matter.
            return BitConverter.ToSingle(BitConverter.GetBytes(xHeldInteger(vii_Register)), 0);
        }

        private int xLinesWith(string vis_Text)
        {
            // Patterns end with a colon or a count where it matters, so at 64: does not also match
            // at 640:.
            return vgu_Output.ToString().Split('\n').Count(vs_Line => vs_Line.Contains(vis_Text));
        }

        [Fact]
        public void Connect_ReportsConnected_AndDisconnects()
        {
            Assert.True(vgu_Controls.xBaseReadConnected());
            // A further connect on the open connection still reports 1.
            Assert.Equal(1, vgu_Controls.xModbusConnect());
            vgu_Controls.xModbusDisconnect();
            Assert.False(vgu_Controls.xBaseReadConnected());

            // Nothing listens on 127.0.0.2.
            Assert.False(vgu_Controls.xWriteSetIPAddress("127.0.0.2"));
            Assert.False(vgu_Controls.xBaseReadConnected());
            // The reason starts with the prefix Master.connect writes.
            Assert.StartsWith("Master - connect - ", vgu_Controls.xBaseReadDLLError());
        }

        [Fact]
        public void LastError_IsReadAndCleared()
        {
            vgu_Controls.xBaseShowMessage("first");
            // With no caption the text is kept as the last error under the caption Alert!.
            Assert.Equal("Alert! - first", vgu_Controls.xBaseReadDLLError());
            vgu_Controls.xBaseShowMessage("second", "Here");
            Assert.Equal("Here - second", vgu_Controls.xBaseReadDLLError());
            Assert.True(vgu_Controls.xBaseClearDLLError());
            Assert.Equal("", vgu_Controls.xBaseReadDLLError());
        }

        [Fact]
        public void RecordMessage_AppendsLines_AndKeepsTheReasonOfAFailure()
        {
            string vs_Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(vs_Folder);
            string vs_File = Path.Combine(vs_Folder, "record.txt");
            vgu_Controls.xBaseRecordMessage("one", vs_File);
            vgu_Controls.xBaseRecordMessage("two", vs_File);
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(vs_File));
            Directory.Delete(vs_Folder, true);

            // The folder is gone, so this append fails and its reason is kept.
            vgu_Controls.xBaseRecordMessage("three", vs_File);
            Assert.StartsWith("xBaseRecordMessage - ", vgu_Controls.xBaseReadDLLError());
        }

        [Fact]
        public void ServoOnOff_AndInvertDirectionAlwaysClears()
        {
            Assert.True(vgu_Controls.xWriteMotionServoOn(1, true));
            Assert.Equal(1, xHeldInteger(64));
            // Axis 0, bit 7 lands in block 64 as well: 0x01 | 0x80 = 0x81.
            vgu_Controls.xModbusSetBool(true, 0, 7);
            Assert.Equal(0x81, xHeldInteger(64));
            // Asking to invert still gives a word with bit 7 clear: 0x81 becomes 0x01.
            Assert.True(vgu_Controls.xWriteMotionInvertDirection(1, true));
            Assert.Equal(1, xHeldInteger(64));
            Assert.True(vgu_Controls.xWriteMotionServoOn(1, false));
            Assert.Equal(0, xHeldInteger(64));
        }

        [Fact]
        public void IntegerSettings_LandInTwoRegisters_LowWordFirst()
        {
            Assert.True(vgu_Controls.xWriteMotionScaleNumerator(1, 0x12345));
            // Axis 1 is block 64 and the numerator is at offset 2: 0x12345 splits into the low
            // word 0x2345 in register 66 and 0x0001 in 67.
            Assert.Equal(0x2345, vgu_Controller.vpai_HoldingRegisters[66]);
            Assert.Equal(0x0001, vgu_Controller.vpai_HoldingRegisters[67]);
            // Axis 4 is controller axis 1, block 128, with the denominator at offset 4.
            Assert.True(vgu_Controls.xWriteMotionScaleDenominator(4, 1000));
            Assert.Equal(1000, xHeldInteger(132));
            // Axis 6 is controller axis 2: 192 + 10 = 202.
            Assert.True(vgu_Controls.xWriteMotionSetTorqueLimit(6, 80));
            Assert.Equal(80, xHeldInteger(202));

            // Max error is not a setting of this controller: nothing is written.
            Assert.True(vgu_Controls.xWriteMotionMaxError(1, 5));
            // Offset 6 of block 64 stays 0.
            Assert.Equal(0, xHeldInteger(70));
        }

        [Fact]
        public void FloatSettings_LandAtTheirOffsets()
        {
            Assert.True(vgu_Controls.xWriteMotionSetVelocityAbsolute(1, 1f));
            // Velocity for absolute moves is offset 18; 1.0f is 0x3F800000, so register 82 gets
            // the low word 0 and register 83 the high word 0x3F80.
            Assert.Equal(0x0000, vgu_Controller.vpai_HoldingRegisters[82]);
            Assert.Equal(0x3F80, vgu_Controller.vpai_HoldingRegisters[83]);

            // Axis 7 is controller axis 3, block 256. Lambdas, as Mono makes no delegate of a
            // serviced component's method.
            var vau_Setters = new (Func<int, float, bool> Setter, int Offset)[]
            {
                ((a, v) => vgu_Controls.xWriteMotionSetVelocityAbsolute(a, v), 18),
                ((a, v) => vgu_Controls.xWriteMotionSetVelocityRelative(a, v), 20),
                ((a, v) => vgu_Controls.xWriteMotionSetVelocityTorque(a, v), 22),
                ((a, v) => vgu_Controls.xWriteMotionSetVelocityHome(a, v), 24),
                ((a, v) => vgu_Controls.xWriteMotionSetVelocityJog(a, v), 28),
                ((a, v) => vgu_Controls.xWriteMotionSetAccelerationsAbsolute(a, v), 30),
                ((a, v) => vgu_Controls.xWriteMotionSetAccelerationsRelative(a, v), 32),
                ((a, v) => vgu_Controls.xWriteMotionSetAccelerationsTorque(a, v), 34),
                ((a, v) => vgu_Controls.xWriteMotionSetAccelerationsHome(a, v), 36),
                ((a, v) => vgu_Controls.xWriteMotionSetAccelerationStop(a, v), 38),
                ((a, v) => vgu_Controls.xWriteMotionSetAccelerationsJog(a, v), 42),
                ((a, v) => vgu_Controls.xWriteMotionSetAbsolutePosition(a, v), 44),
                ((a, v) => vgu_Controls.xWriteMotionSetRelativeDistance(a, v), 46),
                ((a, v) => vgu_Controls.xWriteMotionSetOrigin(a, v), 54),
                ((a, v) => vgu_Controls.xWriteMotionSetHomingTorque(a, v), 56),
                ((a, v) => vgu_Controls.xWriteMotionSetTorque(a, v), 58),
            };
            // Every setter writes before any value is checked, so a setter aimed at another's
            // offset overwrites that value and fails the second loop; offset + 0.25 gives each a
            // distinct value that a float holds exactly.
            foreach (var vu_Setter in vau_Setters)
            {
                Assert.True(vu_Setter.Setter(7, vu_Setter.Offset + 0.25f));
            }
            foreach (var vu_Setter in vau_Setters)
            {
                Assert.Equal(vu_Setter.Offset + 0.25f, xHeldReal(256 + vu_Setter.Offset));
            }
            Assert.True(vgu_Controls.xWriteMotionSetVelocityHomeFinal(7, 1f));
        }

        [Fact]
        public void CommandedAxes_MapToControllerAxes()
        {
            // Index is the commanded axis, value the controller axis it drives: axes 0, 1 and 3
            // share controller axis 0, and axis 11 is controller axis 10, whose jog velocity sits
            // at 64 + 640 + 28 = 732.
            int[] vai_Expected = { 0, 0, 1, 0, 1, 4, 2, 3, 7, 4, 5, 10 };
            for (int vi_Axis = 0; vi_Axis < vai_Expected.Length; vi_Axis++)
            {
                Assert.True(vgu_Controls.xWriteMotionSetVelocityJog(vi_Axis, vi_Axis + 0.5f));
                Assert.Equal(vi_Axis + 0.5f, xHeldReal(64 + vai_Expected[vi_Axis] * 64 + 28));
            }
        }

        [Fact]
        public void Moves_EdgeWaitsForMoving_LevelFormsHold()
        {
            // Status 2 is the moving bit the pulsed forms wait for, so both moves see it at once.
            vgu_Controller.vpai_InputRegisters[64] = 2;
            Assert.True(vgu_Controls.xWriteMotionTriggerAbsolute(1));
            Assert.True(vgu_Controls.xWriteMotionTriggerRelative(1));
            // Each pulse shows as one write of its bit, 0x2 for absolute and 0x4 for relative, and
            // the word ends cleared.
            Assert.Equal(1, xLinesWith("function 16 at 64: 0002 0000"));
            Assert.Equal(1, xLinesWith("function 16 at 64: 0004 0000"));
            Assert.Equal(0, xHeldInteger(64));

            Assert.True(vgu_Controls.xWriteMotionTriggerAbsolute(1, true));
            Assert.True(vgu_Controls.xWriteMotionTriggerRelative(1, true));
            // The level forms hold their bits together: 0x2 | 0x4 = 6.
            Assert.Equal(6, xHeldInteger(64));
            Assert.True(vgu_Controls.xWriteMotionTriggerAbsolute(1, false));
            Assert.True(vgu_Controls.xWriteMotionTriggerRelative(1, false));
            Assert.Equal(0, xHeldInteger(64));
        }

        [Fact]
        public void EdgeMove_ThatNeverSeesMoving_ReturnsFalse()
        {
            // With the status word at 0 the wait runs out, the call gives false and the bit is
            // still cleared.
            Assert.False(vgu_Controls.xWriteMotionTriggerAbsolute(1));
            Assert.Equal(0, xHeldInteger(64));
        }

        [Fact]
        public void MultiAxisTriggers_ReadTheStringRightToLeft()
        {
            // Axes 2 and 6: controller axes 1 and 2.
            Assert.True(vgu_Controls.xWriteMotionTriggerMultiAbsolute("100010"));
            Assert.Equal(1, xLinesWith("function 16 at 128: 0002 0000"));
            Assert.Equal(1, xLinesWith("function 16 at 192: 0002 0000"));
            Assert.Equal(0, xLinesWith("function 16 at 64:"));
            // The second character from the right is axis 2, block 128, which alone gets the
            // relative bit 0x4.
            Assert.True(vgu_Controls.xWriteMotionTriggerMultiRelative("10"));
            Assert.Equal(1, xLinesWith("function 16 at 128: 0004 0000"));

            Assert.True(vgu_Controls.xWriteMotionTriggerMultiJog("100010", true));
            Assert.True(vgu_Controls.xWriteMotionMultiStop("100010"));
            // Jog is bit 12 and stop is bit 5: stop leaves jog set, and its own cycled bit stays
            // until xBaseBackground runs, so both words read 0x1020 and axis 1's block is
            // untouched.
            Assert.Equal(0x1020, xHeldInteger(128));
            Assert.Equal(0x1020, xHeldInteger(192));
            Assert.Equal(0, xHeldInteger(64));
        }

        [Fact]
        public void SingleTriggers_SetTheirBits()
        {
            // Home is cycled and cleared within the call while it heads the queue.
            Assert.True(vgu_Controls.xWriteMotionTriggerHome(10));
            // Axis 10 is controller axis 5, block 64 + 320 = 384, and home is bit 3 (0x8).
            Assert.Equal(1, xLinesWith("function 16 at 384: 0008 0000"));
            Assert.Equal(0, xHeldInteger(384));

            // Stop (bit 5) stays set, as only xBaseBackground clears it; set origin is bit 4, jog
            // bit 12, torque bit 14 and set home bit 3, in blocks 128, 192, 256 and 320 for axes
            // 4, 6, 7 and 9.
            Assert.True(vgu_Controls.xWriteMotionStop(1));
            Assert.Equal(0x20, xHeldInteger(64));
            Assert.True(vgu_Controls.xWriteMotionTriggerSetOrigin(4));
            Assert.Equal(0x10, xHeldInteger(128));
            Assert.True(vgu_Controls.xWriteMotionTriggerJog(6, true));
            Assert.Equal(0x1000, xHeldInteger(192));
            Assert.True(vgu_Controls.xWriteMotionTriggerTorque(7, true));
            Assert.Equal(0x4000, xHeldInteger(256));
            Assert.True(vgu_Controls.xWriteMotionTriggerSetHome(9, true));
            Assert.Equal(0x8, xHeldInteger(320));
            Assert.True(vgu_Controls.xWriteMotionTriggerSetHome(9, false));
            Assert.Equal(0, xHeldInteger(320));
        }

        [Fact]
        public void CycledTrigger_IsClearedByBackground_OnlyAfterTheHoldTime()
        {
            Assert.True(vgu_Controls.xWriteMotionStop(1));
            // Called at once, before the hold time is up, nothing is due, so the axis is -1 and
            // the stop bit stays.
            Assert.Equal(-1, vgu_Controls.xBaseBackground().vpi_AxisNum);
            Assert.Equal(0x20, xHeldInteger(64));

            // 80 ms is past the hold time; the call returns the cleared trigger as controller axis
            // 0, bit 5, and the word is 0 again.
            Thread.Sleep(80);
            TurnOffOutput vu_Cleared = vgu_Controls.xBaseBackground();
            Assert.Equal(0, vu_Cleared.vpi_AxisNum);
            Assert.Equal(5, vu_Cleared.vpi_Offset);
            Assert.Equal(0, xHeldInteger(64));
        }

        [Fact]
        public void PathQueue_SegmentsAndTriggers()
        {
            // Set 4 is controller axis 1.
            Assert.True(vgu_Controls.xWriteInterpolateAccel(4, 100f));
            // Acceleration lands at offset 40 and velocity at offset 26 of block 128: registers
            // 168 and 154.
            Assert.Equal(100f, xHeldReal(168));
            Assert.True(vgu_Controls.xWriteInterpolateVelocity(4, 10f));
            Assert.Equal(10f, xHeldReal(154));

            Assert.True(vgu_Controls.xClearPathQueue(1));
            // Path-queue commands on set 1 use block 64, and clear is bit 8 (0x0100).
            Assert.Equal(1, xLinesWith("function 16 at 64: 0100 0000"));
            Assert.True(vgu_Controls.xAddPathQueueLine(1, 1.5f, 2.5f));
            // Line end points go to offsets 48 and 50 (registers 112 and 114) with bit 9; an arc
            // reuses 112 to 117 for radius, start and traverse with bit 10, building is bit 13,
            // and each bit is 0 again afterwards.
            Assert.Equal(1.5f, xHeldReal(112));
            Assert.Equal(2.5f, xHeldReal(114));
            Assert.Equal(1, xLinesWith("function 16 at 64: 0200 0000"));
            Assert.True(vgu_Controls.xAddPathQueueArc(1, 3f, 45f, 90f));
            Assert.Equal(new[] { 3f, 45f, 90f }, new[] { xHeldReal(112), xHeldReal(114), xHeldReal(116) });
            Assert.Equal(1, xLinesWith("function 16 at 64: 0400 0000"));
            Assert.True(vgu_Controls.xWriteMotionTriggerBuildQueue(1));
            Assert.Equal(1, xLinesWith("function 16 at 64: 2000 0000"));
            Assert.Equal(0, xHeldInteger(64));

            // Running the queue also clears the path-queue coil, unless it is a request for on.
            vgu_Controller.vpab_Coils[11] = true;
            // Bit 11 (0x800) is held by the true form and cleared by the false form.
            Assert.True(vgu_Controls.xRunPathQueue(1, true));
            Assert.Equal(0x800, xHeldInteger(64));
            Assert.True(vgu_Controller.vpab_Coils[11]);
            Assert.True(vgu_Controls.xRunPathQueue(1, false));
            Assert.Equal(0, xHeldInteger(64));
            Assert.False(vgu_Controller.vpab_Coils[11]);
            vgu_Controller.vpab_Coils[11] = true;
            Assert.True(vgu_Controls.xRunPathQueue(1));
            // Two lines: the run with true above and this pulsed run, which also drops coil 11
            // after it was set again.
            Assert.Equal(2, xLinesWith("function 16 at 64: 0800 0000"));
            Assert.False(vgu_Controller.vpab_Coils[11]);
        }

        [Fact]
        public void DirectionBit_WaitsForCompleteOrError()
        {
            // Status bit 11 (2048) ends the wait at once: the request goes out as bit 15 with
            // direction bit 7 (0x8080), then bit 15 is dropped and 0x80 stays.
            vgu_Controller.vpai_InputRegisters[64] = 2048;
            Assert.True(vgu_Controls.xWriteMotionSetDirectionBit(1, true));
            Assert.Equal(1, xLinesWith("function 16 at 64: 8080 0000"));
            Assert.Equal(0x80, xHeldInteger(64));

            // The error bit ends the wait long before its 15 s budget.
            vgu_Controller.vpai_InputRegisters[64] = 4096;
            DateTime vd_Start = DateTime.Now;
            // Status bit 12 (4096) makes the call give false; with direction false the word ends
            // at 0.
            Assert.False(vgu_Controls.xWriteMotionSetDirectionBit(1, false));
            Assert.True(DateTime.Now.Subtract(vd_Start).TotalSeconds < 5);
            Assert.Equal(0, xHeldInteger(64));
        }

        [Fact]
        public void FeedbackReads_TakeTheRegistersHighByteFirst()
        {
            ushort[] vai_Inputs = vgu_Controller.vpai_InputRegisters;
            // Each float register set here carries the high word and its partner is 0: 0x41480000
            // is 12.5, 0xC0400000 is -3 and 0x437A0000 is 250.
            vai_Inputs[64] = 0x0205;
            vai_Inputs[66] = 42;
            vai_Inputs[77] = 0x4148;    // 12.5
            vai_Inputs[79] = 0xC040;    // -3
            vai_Inputs[81] = 0x437A;    // 250
            Assert.Equal(12.5f, vgu_Controls.xReadMotionPosition(1));
            Assert.Equal(-3f, vgu_Controls.xReadMotionTorque(1));
            Assert.Equal(250f, vgu_Controls.xReadMotionVelocity(1));
            Assert.Equal(42, vgu_Controls.xReadMotionErrorCode(1));
            Assert.Equal(0x205, vgu_Controls.xReadMotionStatus(1));
            Assert.True(vgu_Controls.xModbusReadBool(64, 4));
            Assert.False(vgu_Controls.xModbusReadBool(64, 2));
            Assert.Equal(1, xLinesWith("function 4 at 64 count 2"));
        }

        [Fact]
        public void StatusWord_OutOfRange_IsReadOnceMore()
        {
            vgu_Controller.vpai_InputRegisters[64] = 0xFFFF;
            // 0xFFFF is out of range for the status word, so it is read a second time, both reads
            // at register 64 with count 2, and the call gives -1.
            Assert.Equal(-1, vgu_Controls.xReadMotionStatus(1));
            Assert.Equal(2, xLinesWith("function 4 at 64 count 2"));
        }

        [Fact]
        public void CoilMode_WritesAndReadsCoils()
        {
            vgu_Controls.xBaseUseCoils(true);
            // In coil mode, servo on for axis 1 sets coil 0 instead of a bit of register 64.
            Assert.True(vgu_Controls.xWriteMotionServoOn(1, true));
            Assert.True(vgu_Controller.vpab_Coils[0]);
            // Axis 2, bit 3 lands on coil 67; the GET form reads that coil back, and bit 4's coil
            // is still false.
            Assert.True(vgu_Controls.xModbusSetCoil(true, 2, 3));
            Assert.True(vgu_Controller.vpab_Coils[67]);
            Assert.True(vgu_Controls.xModbusSetCoilGET(2, 3));
            Assert.False(vgu_Controls.xModbusSetCoilGET(2, 4));

            // A move coil still high is lowered first, so the move gets a new edge.
            vgu_Controller.vpab_Coils[1] = true;
            vgu_Controller.vpai_InputRegisters[64] = 2;
            Assert.True(vgu_Controls.xWriteMotionTriggerAbsolute(1));
            // Two writes of false to coil 1: one before the move and one ending its pulse.
            Assert.Equal(2, xLinesWith("function 5 at 1: False"));
            Assert.False(vgu_Controller.vpab_Coils[1]);

            // Running the path queue also clears the register word, twice.
            Assert.True(vgu_Controls.xRunPathQueue(1));
            Assert.Equal(2, xLinesWith("function 16 at 64: 0000 0000"));
            Assert.Equal(0, xHeldInteger(64));

            vgu_Controller.vpab_Coils[512] = true;
            Assert.True(vgu_Controls.xWriteTurnAllCoilsOff());
            // Coils 0 to 511 are cleared, and coil 512, the first beyond them, is left set.
            Assert.DoesNotContain(true, vgu_Controller.vpab_Coils.Take(512));
            Assert.True(vgu_Controller.vpab_Coils[512]);
        }

        [Fact]
        public void WriteIO_SetsTheCoilAfterTheAxisBlocks()
        {
            // Block 1, output 5 is coil 517, just past the 512 coils that xWriteTurnAllCoilsOff
            // clears.
            Assert.True(vgu_Controls.xWriteIO(1, 5, true));
            Assert.True(vgu_Controller.vpab_Coils[517]);
            Assert.True(vgu_Controls.xWriteIO(1, 5, false));
            Assert.False(vgu_Controller.vpab_Coils[517]);
        }

        [Fact]
        public void FailedCalls_ReturnFalse_AndKeepTheReason()
        {
            vgu_Controls.xModbusDisconnect();
            Assert.False(vgu_Controls.xWriteMotionSetAbsolutePosition(1, 1f));
            // The kept reason names the failing call with its own prefix, which differs between
            // calls, followed by Master's message.
            Assert.Equal("YaskawaController - xModbusSetReal - Master - not connected", vgu_Controls.xBaseReadDLLError());
            // Reads give -1 on failure.
            Assert.Equal(-1, vgu_Controls.xReadMotionErrorCode(1));
            Assert.Equal("xModbusReadInteger - vguser_Modbus.ReadInputRegister1 - Master - not connected", vgu_Controls.xBaseReadDLLError());

            Assert.True(vgu_Controls.xWriteSetIPAddress("127.0.0.1"));
            // Offset 70000 is past the 65536 registers Modbus can address, so both calls fail even
            // though the class is connected again.
            Assert.False(vgu_Controls.xModbusSetReal(1f, 70000));
            Assert.StartsWith("YaskawaController - xModbusSetReal - ", vgu_Controls.xBaseReadDLLError());
            Assert.False(vgu_Controls.xModbusSetInteger(1, 70000));
            Assert.StartsWith("YaskawaControls - xModbusSetInteger - ", vgu_Controls.xBaseReadDLLError());
        }
    }
}
