using System;
using System.Net.Sockets;

namespace DorreNo
{
    /// <summary>
    /// Modbus TCP client for YaskawaControlsClass: one socket to the controller, one request and
    /// its response at a time. Register bytes go out and come back in the order the callers use;
    /// nothing is swapped here. A failed call throws.
    /// </summary>
    public class Master
    {
        public delegate void ResponseData(ushort vii_ID, byte vii_Function, byte[] viaby_Data);

        /// <summary>
        /// Raised with the data of each response: the values read, or the echo of a write.
        /// </summary>
        public event ResponseData OnResponseData;

        public string vps_Error = "";       // Reason the last connect failed

        private TcpClient vpu_Client;
        private object vpu_Lock = new object();

        /// <summary>
        /// The owner that creates it; the transport needs nothing from it.
        /// </summary>
        public Master(YaskawaControlsClass vio_Owner)
        {
        }

        public bool connected
        {
            get { return (vpu_Client != null) && vpu_Client.Connected; }
        }

        /// <summary>
        /// Connects to the server, dropping any earlier connection first.
        /// </summary>
        /// <returns>1 when connected, -1 when not, with the reason in vps_Error.</returns>
        public int connect(string vis_IPAddress, int vii_Port)
        {
            try
            {
                disconnect();
                vpu_Client = new TcpClient();
                // A controller that stops answering fails the call instead of blocking it.
                vpu_Client.ReceiveTimeout = 2000;
                vpu_Client.Connect(vis_IPAddress, vii_Port);
                return 1;
            }
            catch (Exception e)
            {
                vps_Error = "Master - connect - " + e.Message;
                return -1;
            }
        }

        public void disconnect()
        {
            if (vpu_Client != null)
            {
                vpu_Client.Close();
                vpu_Client = null;
            }
        }

        /// <summary>
        /// Function 16: values holds two bytes per register.
        /// </summary>
        public void WriteMultipleRegister(ushort vii_ID, ushort vii_Address, byte[] viaby_Values)
        {
            byte[] vaby_Request = new byte[6 + viaby_Values.Length];
            xSetWord(vaby_Request, 1, vii_Address);
            xSetWord(vaby_Request, 3, viaby_Values.Length / 2);
            vaby_Request[5] = (byte)viaby_Values.Length;
            viaby_Values.CopyTo(vaby_Request, 6);
            xSendRequest(vii_ID, 16, vaby_Request, 1);
        }

        /// <summary>
        /// Function 4: values receives two bytes per register, high byte first.
        /// </summary>
        public void ReadInputRegister(ushort vii_ID, ushort vii_Address, ushort vii_Count, ref byte[] vraby_Values, byte viy_Unit)
        {
            vraby_Values = xSendRequest(vii_ID, 4, xWordRequest(vii_Address, vii_Count), viy_Unit);
        }

        /// <summary>
        /// Function 5: result receives the echo of address and value.
        /// </summary>
        public void WriteSingleCoils(ushort vii_ID, ushort vii_Address, bool vib_Value, ref byte[] vraby_Result)
        {
            vraby_Result = xSendRequest(vii_ID, 5, xWordRequest(vii_Address, vib_Value ? 0xFF00 : 0), 1);
        }

        /// <summary>
        /// Function 1: values receives the coil states, eight to a byte, first coil in the lowest bit.
        /// </summary>
        public void ReadCoils(ushort vii_ID, ushort vii_Address, ushort vii_Count, ref byte[] vraby_Values, byte viy_Unit)
        {
            vraby_Values = xSendRequest(vii_ID, 1, xWordRequest(vii_Address, vii_Count), viy_Unit);
        }

        /// <summary>
        /// A request of an address and one word: the count of a read, or a coil's value.
        /// </summary>
        private byte[] xWordRequest(ushort vii_Address, int vii_Word)
        {
            byte[] vaby_Request = new byte[5];
            xSetWord(vaby_Request, 1, vii_Address);
            xSetWord(vaby_Request, 3, vii_Word);
            return vaby_Request;
        }

        private static void xSetWord(byte[] viaby_Buffer, int vii_Index, int vii_Value)
        {
            viaby_Buffer[vii_Index] = (byte)(vii_Value >> 8);
            viaby_Buffer[vii_Index + 1] = (byte)vii_Value;
        }

        /// <summary>
        /// Sends the request (its first byte is left for the function code) behind the 7-byte
        /// header, and returns the response's data: after the byte count for reads, after the
        /// function code for writes.
        /// </summary>
        private byte[] xSendRequest(ushort vii_ID, byte viy_Function, byte[] viaby_Request, byte viy_Unit)
        {
            byte[] vaby_Data;
            lock (vpu_Lock)
            {
                if (!connected)
                {
                    throw new InvalidOperationException("Master - not connected");
                }
                NetworkStream vu_Stream = vpu_Client.GetStream();

                viaby_Request[0] = viy_Function;
                byte[] vaby_Frame = new byte[7 + viaby_Request.Length];
                xSetWord(vaby_Frame, 0, vii_ID);
                xSetWord(vaby_Frame, 4, viaby_Request.Length + 1);
                vaby_Frame[6] = viy_Unit;
                viaby_Request.CopyTo(vaby_Frame, 7);
                vu_Stream.Write(vaby_Frame, 0, vaby_Frame.Length);

                byte[] vaby_Header = xReadBytes(vu_Stream, 7);
                byte[] vaby_Response = xReadBytes(vu_Stream, ((vaby_Header[4] << 8) | vaby_Header[5]) - 1);
                if (vaby_Response[0] != viy_Function)
                {
                    throw new Exception("Master - function " + viy_Function + " refused with exception code " + vaby_Response[1]);
                }

                int vi_Start = (viy_Function == 1 || viy_Function == 4) ? 2 : 1;
                vaby_Data = new byte[vaby_Response.Length - vi_Start];
                Array.Copy(vaby_Response, vi_Start, vaby_Data, 0, vaby_Data.Length);
            }

            if (OnResponseData != null)
            {
                OnResponseData(vii_ID, viy_Function, vaby_Data);
            }
            return vaby_Data;
        }

        private static byte[] xReadBytes(NetworkStream viu_Stream, int vii_Count)
        {
            byte[] vaby_Bytes = new byte[vii_Count];
            int vi_Read = 0;
            while (vi_Read < vii_Count)
            {
                int vi_Got = viu_Stream.Read(vaby_Bytes, vi_Read, vii_Count - vi_Read);
                if (vi_Got == 0)
                {
                    throw new Exception("Master - connection closed by the server");
                }
                vi_Read += vi_Got;
            }
            return vaby_Bytes;
        }
    }
}
