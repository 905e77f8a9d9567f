/*
 * Declares the calls a host makes on the controller class: errors and messages, connection,
 * per-axis settings and triggers, path-queue building, raw register, bit and coil access, and
 * feedback reads. Writes return a bool and leave a failure's reason for xBaseReadDLLError.
 * Commanded axis numbers are turned into controller axes before a register block is addressed, so
 * in the tests axes 1 and 3 share controller axis 0.
 */
using System;

namespace DorreNo
{
    /// <summary>
    /// The COM interface a client holds: every public x* method of YaskawaControlsClass as written
    /// there.
    /// </summary>
    public interface iInterface
    {
        /// <summary>
        /// Clears a cycled trigger bit once its hold time has passed and returns it; when none is
        /// due the result's axis is -1, as the tests expect right after xWriteMotionStop.
        /// </summary>
        TurnOffOutput xBaseBackground();
        string xBaseReadDLLError();
        bool xBaseClearDLLError();
        bool xBaseReadConnected();
        /// <summary>
        /// Per the tests the text is also kept as the last error, as caption, a dash and the
        /// message, with the caption Alert! when none is given.
        /// </summary>
        void xBaseShowMessage(string vis_Message);
        void xBaseShowMessage(string vis_Message, string vis_Caption);
        void xBaseRecordMessage(string vis_Message);
        void xBaseRecordMessage(string vis_Message, string vis_FileNameLocation);
        bool xWriteSetIPAddress(string vis_IPAddress);
        bool xWriteInterpolateAccel(int vii_axisSetNumber, float vif_Accel);
        bool xWriteInterpolateVelocity(int vii_axisSetNumber, float vif_Speed);
        bool xClearPathQueue(int vii_axisSetNumber);
        /// <summary>
        /// In the tests set 1 puts x and y at offsets 48 and 50 of block 64 with bit 9, and an arc
        /// puts radius, start and traverse at 48, 50 and 52 with bit 10.
        /// </summary>
        bool xAddPathQueueLine(int vii_axisSetNumber, float vif_xPos, float vif_yPos);
        bool xAddPathQueueArc(int vii_axisSetNumber, float vif_Radius, float vif_StartAngle, float vif_TraverseAngle);
        bool xWriteMotionTriggerBuildQueue(int vii_AxisSetNumber);
        bool xRunPathQueue(int vii_axisSetNumber, bool vii_Trigger);
        bool xRunPathQueue(int vii_axisSetNumber);
        bool xWriteMotionServoOn(int vii_AxisNumber, bool vib_Enable);
        bool xWriteMotionInvertDirection(int vii_AxisNumber, bool vib_InvertDirection);
        /// <summary>
        /// Integer settings fill two registers, low word first: numerator at offset 2, denominator
        /// at 4, torque limit at 10, while xWriteMotionMaxError returns true without writing.
        /// </summary>
        bool xWriteMotionScaleNumerator(int vii_AxisNumber, int vii_Numerator);
        bool xWriteMotionScaleDenominator(int vii_AxisNumber, int vii_Denomenator);
        bool xWriteMotionMaxError(int vii_AxisNumber, int vii_MaxError);
        bool xWriteMotionSetVelocityJog(int vii_AxisNumber, float vif_Velocity);
        bool xWriteMotionSetVelocityAbsolute(int vii_AxisNumber, float vif_Velocity);
        bool xWriteMotionSetVelocityRelative(int vii_AxisNumber, float vif_Velocity);
        bool xWriteMotionSetVelocityTorque(int vii_AxisNumber, float vif_Velocity);
        bool xWriteMotionSetVelocityHome(int vii_AxisNumber, float vif_Velocity);
        bool xWriteMotionSetVelocityHomeFinal(int vii_AxisNumber, float vif_Velocity);
        bool xWriteMotionSetAccelerationsJog(int vii_AxisNumber, float vif_Acceleration);
        bool xWriteMotionSetAccelerationsAbsolute(int vii_AxisNumber, float vif_Acceleration);
        bool xWriteMotionSetAccelerationsRelative(int vii_AxisNumber, float vif_Acceleration);
        bool xWriteMotionSetAccelerationsTorque(int vii_AxisNumber, float vif_Acceleration);
        bool xWriteMotionSetAccelerationsHome(int vii_AxisNumber, float vif_Acceleration);
        bool xWriteMotionSetAccelerationStop(int vii_AxisNumber, float vif_Acceleration);
        bool xWriteMotionSetAbsolutePosition(int vii_AxisNumber, float vif_AbsolutePosition);
        bool xWriteMotionSetRelativeDistance(int vii_AxisNumber, float vif_RelativePosition);
        bool xWriteMotionSetTorque(int vii_AxisNumber, float vif_TorquePercentage);
        bool xWriteMotionTriggerSetOrigin(int vii_AxisNumber);
        bool xWriteMotionSetHomingTorque(int vii_AxisNumber, float torquePercentage);
        bool xWriteMotionTriggerHome(int vii_AxisNumber);
        bool xWriteMotionTriggerSetHome(int vii_AxisNumber, bool vib_OnOff);
        bool xWriteMotionTriggerJog(int vii_AxisNumber, bool vib_Run);
        /// <summary>
        /// The string is read right to left, its n-th character from the right standing for
        /// commanded axis n, so 100010 selects axes 2 and 6.
        /// </summary>
        bool xWriteMotionTriggerMultiJog(string vis_AxisToTrigger, bool vib_Run);
        /// <summary>
        /// Without the bool the bit is pulsed and the call waits to see the moving status bit,
        /// returning false if it never does; with the bool the bit is held at that level.
        /// </summary>
        bool xWriteMotionTriggerAbsolute(int vii_AxisNumber);
        bool xWriteMotionTriggerAbsolute(int vii_AxisNumber, bool vib_Run);
        bool xWriteMotionTriggerMultiAbsolute(string vis_AxisToTrigger);
        bool xWriteMotionTriggerRelative(int vii_AxisNumber);
        bool xWriteMotionTriggerRelative(int vii_AxisNumber, bool vib_Run);
        bool xWriteMotionTriggerMultiRelative(string vis_AxisToTrigger);
        bool xWriteMotionTriggerTorque(int vii_AxisNumber, bool vib_Run);
        bool xWriteMotionStop(int vii_AxisNumber);
        bool xWriteMotionMultiStop(string vis_AxisToTrigger);
        bool xWriteMotionSetOrigin(int vii_AxisNumber, float vif_OriginSetPoint);
        bool xWriteMotionSetTorqueLimit(int vii_AxisNumber, int vii_TorqueLimit);
        /// <summary>
        /// Writes bit 15 with bit 7 as the direction, waits up to 15 s for status bit 11 or 12,
        /// then drops bit 15; bit 12 makes it return false.
        /// </summary>
        bool xWriteMotionSetDirectionBit(int vii_AxisNumber, bool vib_ReverseDirection);
        bool xModbusSetCoil(bool vib_Value, int vii_WhichAxis, int vii_BitOffset);
        bool xModbusSetCoil(bool vib_Value, int vii_BitOffset);
        bool xModbusSetCoilGET(int vii_WhichAxis, int vii_WhichBit);
        bool xWriteIO(int vii_whichBlock, int vii_WhichOutput, bool vib_State);
        bool xWriteTurnAllCoilsOff();
        void xBaseUseCoils(bool vib_SetUseCoils);
        float xReadMotionPosition(int vii_AxisNumber);
        float xReadMotionTorque(int vii_AxisNumber);
        float xReadMotionVelocity(int vii_AxisNumber);
        int xReadMotionErrorCode(int vii_AxisNumber);
        int xReadMotionStatus(int vii_AxisNumber);
        int xModbusConnect();
        void xModbusDisconnect();
        bool xModbusSetInteger(int vii_IntegerToSend, int vii_IntegerRegisterOffset);
        bool xModbusSetReal(float vif_FloatToSend, int vii_FloatRegisterOffset);
        int xModbusReadInteger(int vii_IntegerRegisterOffset, int vii_NumberOfWords);
        Single xModbusReadReal(int vii_IntegerRegisterOffset);
        bool xModbusSetBool(bool vib_Value, int vii_WhichAxis, int vii_BitOffset);
        bool xModbusSetBoolGET(int vii_WhichAxis, int vii_BitOffset);
        bool xModbusReadBool(int vii_IntegerRegisterOffset, int vii_WhichBit);
    }
}
