// Stand-in for the motion controller, which is a device and is not rebuilt here: a plain Modbus
// TCP server with tables of coils, holding registers and input registers, answering functions 1,
// 4, 5 and 16. It simulates no motion: input registers hold what the command line (register=value)
// or a test puts in them. It prints one line for each request it answers.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace DorreNo
{
    public class ControllerStandIn
    {
        public bool[] vpab_Coils = new bool[65536];
        public ushort[] vpai_HoldingRegisters = new ushort[65536];
        public ushort[] vpai_InputRegisters = new ushort[65536];

        private TcpListener vpu_Listener;

        public static void Main(string[] vias_Args)
        {
            ControllerStandIn vu_Controller = new ControllerStandIn();
            foreach (string vs_Pair in vias_Args)
            {
                string[] vas_Parts = vs_Pair.Split('=');
                vu_Controller.vpai_InputRegisters[int.Parse(vas_Parts[0])] = (ushort)int.Parse(vas_Parts[1]);
            }
            vu_Controller.xStart(502);
            Console.WriteLine("Controller stand-in listening on 127.0.0.1:502");
            Thread.Sleep(Timeout.Infinite);
        }

        public void xStart(int vii_Port)
        {
            vpu_Listener = new TcpListener(IPAddress.Loopback, vii_Port);
            vpu_Listener.Start();
            new Thread(xAcceptClients) { IsBackground = true }.Start();
        }

        private void xAcceptClients()
        {
            while (true)
            {
                TcpClient vu_Client = vpu_Listener.AcceptTcpClient();
                new Thread(() => xServeClient(vu_Client)) { IsBackground = true }.Start();
            }
        }

        private void xServeClient(TcpClient viu_Client)
        {
            try
            {
                NetworkStream vu_Stream = viu_Client.GetStream();
                byte[] vaby_Header = new byte[7];
                while (xReadBytes(vu_Stream, vaby_Header))
                {
                    byte[] vaby_Request = new byte[((vaby_Header[4] << 8) | vaby_Header[5]) - 1];
                    xReadBytes(vu_Stream, vaby_Request);
                    byte[] vaby_Response = xAnswer(vaby_Request);
                    byte[] vaby_Frame = new byte[7 + vaby_Response.Length];
                    Array.Copy(vaby_Header, vaby_Frame, 4);
                    vaby_Frame[4] = (byte)((vaby_Response.Length + 1) >> 8);
                    vaby_Frame[5] = (byte)(vaby_Response.Length + 1);
                    vaby_Frame[6] = vaby_Header[6];
                    vaby_Response.CopyTo(vaby_Frame, 7);
                    vu_Stream.Write(vaby_Frame, 0, vaby_Frame.Length);
                }
            }
            catch (Exception)
            {
                // The client went away.
            }
            viu_Client.Close();
        }

        private static bool xReadBytes(NetworkStream viu_Stream, byte[] viaby_Buffer)
        {
            int vi_Read = 0;
            while (vi_Read < viaby_Buffer.Length)
            {
                int vi_Got = viu_Stream.Read(viaby_Buffer, vi_Read, viaby_Buffer.Length - vi_Read);
                if (vi_Got == 0)
                {
                    return false;
                }
                vi_Read += vi_Got;
            }
            return true;
        }

        /// <summary>
        /// Carries out one request (function code first) and returns its response.
        /// </summary>
        private byte[] xAnswer(byte[] viaby_Request)
        {
            // Addresses and counts go unchecked here: a request past the end of a table, or with a
            // count beyond what Modbus allows, throws and drops the connection, where a Modbus
            // server answers with exception code 2 or 3.
            byte vy_Function = viaby_Request[0];
            int vi_Address = (viaby_Request[1] << 8) | viaby_Request[2];
            int vi_Value = (viaby_Request[3] << 8) | viaby_Request[4];
            string vs_Line = "function " + vy_Function + " at " + vi_Address;
            byte[] vaby_Response;

            lock (this)
            {
                if (vy_Function == 1)
                {
                    vs_Line += " count " + vi_Value;
                    vaby_Response = new byte[2 + (vi_Value + 7) / 8];
                    for (int vi_Coil = 0; vi_Coil < vi_Value; vi_Coil++)
                    {
                        if (vpab_Coils[vi_Address + vi_Coil])
                        {
                            vaby_Response[2 + vi_Coil / 8] |= (byte)(1 << (vi_Coil % 8));
                        }
                    }
                }
                else if (vy_Function == 4)
                {
                    vs_Line += " count " + vi_Value;
                    vaby_Response = new byte[2 + 2 * vi_Value];
                    for (int vi_Register = 0; vi_Register < vi_Value; vi_Register++)
                    {
                        vaby_Response[2 + 2 * vi_Register] = (byte)(vpai_InputRegisters[vi_Address + vi_Register] >> 8);
                        vaby_Response[3 + 2 * vi_Register] = (byte)vpai_InputRegisters[vi_Address + vi_Register];
                    }
                }
                else if (vy_Function == 5)
                {
                    vpab_Coils[vi_Address] = (vi_Value == 0xFF00);
                    vs_Line += ": " + vpab_Coils[vi_Address];
                    vaby_Response = new byte[5];
                    Array.Copy(viaby_Request, vaby_Response, 5);
                }
                else if (vy_Function == 16)
                {
                    vs_Line += ":";
                    for (int vi_Register = 0; vi_Register < vi_Value; vi_Register++)
                    {
                        vpai_HoldingRegisters[vi_Address + vi_Register] = (ushort)((viaby_Request[6 + 2 * vi_Register] << 8) | viaby_Request[7 + 2 * vi_Register]);
                        vs_Line += " " + vpai_HoldingRegisters[vi_Address + vi_Register].ToString("X4");
                    }
                    vaby_Response = new byte[5];
                    Array.Copy(viaby_Request, vaby_Response, 5);
                }
                else
                {
                    // Exception code 1: function not supported.
                    vs_Line += ": refused";
                    vaby_Response = new byte[] { (byte)(vy_Function | 0x80), 1 };
                }

                if (vy_Function == 1 || vy_Function == 4)
                {
                    vaby_Response[0] = vy_Function;
                    vaby_Response[1] = (byte)(vaby_Response.Length - 2);
                }
            }
            Console.WriteLine(vs_Line);
            return vaby_Response;
        }
    }
}
