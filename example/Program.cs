using System;

namespace DorreNo
{
    /// <summary>
    /// Drives axis 1 the way a host program would, through the COM interface, and prints each
    /// result. The address is 127.0.0.1 (the controller stand-in) unless one is given.
    /// </summary>
    public static class Example
    {
        public static void Main(string[] vias_Args)
        {
            iInterface vu_Controls = new YaskawaControlsClass();

            Console.WriteLine("connect: " + vu_Controls.xWriteSetIPAddress(vias_Args.Length > 0 ? vias_Args[0] : "127.0.0.1"));
            Console.WriteLine("servo on: " + vu_Controls.xWriteMotionServoOn(1, true));
            Console.WriteLine("velocity: " + vu_Controls.xWriteMotionSetVelocityAbsolute(1, 50f));
            Console.WriteLine("acceleration: " + vu_Controls.xWriteMotionSetAccelerationsAbsolute(1, 200f));
            Console.WriteLine("position: " + vu_Controls.xWriteMotionSetAbsolutePosition(1, 12.5f));
            Console.WriteLine("absolute move: " + vu_Controls.xWriteMotionTriggerAbsolute(1));
            Console.WriteLine("status word: " + vu_Controls.xReadMotionStatus(1));
            Console.WriteLine("feedback position: " + vu_Controls.xReadMotionPosition(1));
            Console.WriteLine("path line: " + vu_Controls.xAddPathQueueLine(1, 10f, 20f));
            Console.WriteLine("last error: " + vu_Controls.xBaseReadDLLError());
            vu_Controls.xModbusDisconnect();
        }
    }
}
