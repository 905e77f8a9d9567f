using System;

namespace DorreNo
{
    /// <summary>
    /// One cycled trigger bit waiting for xBaseBackground to clear it: when it was set, the
    /// controller axis and the bit offset.
    /// </summary>
    public struct TurnOffOutput
    {
        public DateTime vpdate_TriggeredTime;
        public int vpi_AxisNum;
        public int vpi_Offset;

        public TurnOffOutput(DateTime vid_TriggeredTime, int vii_AxisNum, int vii_Offset)
        {
            vpdate_TriggeredTime = vid_TriggeredTime;
            vpi_AxisNum = vii_AxisNum;
            vpi_Offset = vii_Offset;
        }
    }
}
