// Stand-in for the Modbus clients of the NewLife.IoT (Modbus, ModbusTcp) and NewLife.Serial
// (ModbusRtu) packages, which are not available here. Only what RelayControllerService uses is
// written: Open, WriteCoil (function 5), ReadDiscrete (function 2) and Log. The requests are real:
// ModbusTcp speaks MBAP over a TcpClient; ModbusRtu frames with CRC16 over a System.IO.Ports.SerialPort.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;
using NewLife.Log;

namespace NewLife.IoT.Protocols
{
    /// <summary>
    /// Builds the request PDU (function, address, value/count) and parses the reply PDU. The
    /// transport (MBAP over TCP, RTU over serial) is left to the subclass.
    /// </summary>
    public abstract class Modbus
    {
        /// <summary>
        /// Receives each request and reply as hex when set.
        /// </summary>
        public ILog Log { get; set; }

        /// <summary>
        /// Connect and reply wait, in milliseconds.
        /// </summary>
        protected const int Timeout = 3000;

        public abstract void Open();

        /// <summary>
        /// Sends one PDU to the unit <paramref name="host"/> and returns the reply PDU (function
        /// code first), with the transport framing removed and checked.
        /// </summary>
        protected abstract byte[] SendCommand(byte host, byte[] pdu);

        /// <summary>
        /// Function 5, write single coil. value is 0xFF00 for on, 0x0000 for off.
        /// </summary>
        public void WriteCoil(byte host, ushort address, ushort value)
        {
            byte[] pdu = { 0x05, (byte)(address >> 8), (byte)address, (byte)(value >> 8), (byte)value };
            byte[] reply = Check(pdu[0], SendCommand(host, pdu));
            // The normal reply echoes the request.
            if (reply.Length != pdu.Length)
            {
                throw new InvalidDataException("Modbus WriteCoil reply has " + reply.Length + " bytes, expected " + pdu.Length);
            }
            for (int i = 0; i < pdu.Length; i++)
            {
                if (reply[i] != pdu[i])
                {
                    throw new InvalidDataException("Modbus WriteCoil reply does not echo the request");
                }
            }
        }

        /// <summary>
        /// Function 2, read discrete inputs. Returns count values, the input at address first.
        /// </summary>
        public bool[] ReadDiscrete(byte host, ushort address, ushort count)
        {
            byte[] pdu = { 0x02, (byte)(address >> 8), (byte)address, (byte)(count >> 8), (byte)count };
            byte[] reply = Check(pdu[0], SendCommand(host, pdu));
            int bytes = (count + 7) / 8;
            if (reply.Length < 2 || reply[1] != bytes || reply.Length != 2 + bytes)
            {
                throw new InvalidDataException("Modbus ReadDiscrete reply has a wrong byte count");
            }
            bool[] result = new bool[count];
            for (int i = 0; i < count; i++)
            {
                result[i] = (reply[2 + i / 8] & (1 << (i % 8))) != 0;
            }
            return result;
        }

        /// <summary>
        /// Throws on an exception reply (function | 0x80) or a reply to another function.
        /// </summary>
        private static byte[] Check(byte function, byte[] reply)
        {
            if (reply.Length >= 2 && reply[0] == (function | 0x80))
            {
                throw new IOException("Modbus exception " + reply[1] + " for function " + function);
            }
            if (reply.Length < 1 || reply[0] != function)
            {
                throw new InvalidDataException("Modbus reply is not for function " + function);
            }
            return reply;
        }

        protected void WriteLog(string direction, byte[] frame, int count)
        {
            Log?.Debug("{0} {1}", direction, BitConverter.ToString(frame, 0, count));
        }

        /// <summary>
        /// Reads exactly count bytes, or throws when the stream ends or times out.
        /// </summary>
        protected static void ReadExactly(Stream stream, byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                int n = stream.Read(buffer, offset, count);
                if (n <= 0)
                {
                    throw new EndOfStreamException("Modbus connection closed");
                }
                offset += n;
                count -= n;
            }
        }
    }

    /// <summary>
    /// Modbus TCP: each PDU is sent behind a 7-byte MBAP header (transaction id, protocol 0,
    /// length, unit id).
    /// </summary>
    public class ModbusTcp : Modbus
    {
        /// <summary>
        /// Address as "tcp://ip:port"; the port defaults to 502.
        /// </summary>
        public string Server { get; set; }

        private TcpClient _client;
        private NetworkStream _stream;
        private ushort _transactionId;

        public override void Open()
        {
            Close();
            Uri uri = new Uri(Server);
            int port = uri.Port > 0 ? uri.Port : 502;
            TcpClient client = new TcpClient { ReceiveTimeout = Timeout, SendTimeout = Timeout };
            try
            {
                Task connect = client.ConnectAsync(uri.Host, port);
                if (!((IAsyncResult)connect).AsyncWaitHandle.WaitOne(Timeout))
                {
                    throw new TimeoutException("Modbus TCP connect to " + Server + " timed out");
                }
                // Rethrows a failed connect as its own exception, not an AggregateException.
                connect.GetAwaiter().GetResult();
            }
            catch
            {
                client.Dispose();
                throw;
            }
            _client = client;
            _stream = client.GetStream();
        }

        private void Close()
        {
            _stream?.Dispose();
            _client?.Dispose();
            _stream = null;
            _client = null;
        }

        protected override byte[] SendCommand(byte host, byte[] pdu)
        {
            if (_stream == null)
            {
                Open();
            }
            ushort tid = ++_transactionId;
            int length = 1 + pdu.Length;
            byte[] request = new byte[6 + length];
            request[0] = (byte)(tid >> 8);
            request[1] = (byte)tid;
            request[2] = 0;
            request[3] = 0;
            request[4] = (byte)(length >> 8);
            request[5] = (byte)length;
            request[6] = host;
            Buffer.BlockCopy(pdu, 0, request, 7, pdu.Length);
            try
            {
                WriteLog("=>", request, request.Length);
                _stream.Write(request, 0, request.Length);

                byte[] header = new byte[7];
                ReadExactly(_stream, header, 0, 7);
                int replyLength = (header[4] << 8) | header[5];
                if (((header[0] << 8) | header[1]) != tid || header[2] != 0 || header[3] != 0
                    || replyLength < 2 || replyLength > 254 || header[6] != host)
                {
                    throw new InvalidDataException("Modbus TCP reply header is wrong: " + BitConverter.ToString(header));
                }
                byte[] reply = new byte[replyLength - 1];
                ReadExactly(_stream, reply, 0, reply.Length);
                WriteLog("<=", header, header.Length);
                WriteLog("<=", reply, reply.Length);
                return reply;
            }
            catch
            {
                // A half-read reply leaves the stream out of step; reconnect on the next call.
                Close();
                throw;
            }
        }
    }
}

namespace NewLife.Serial.Protocols
{
    using NewLife.IoT.Protocols;

    /// <summary>
    /// Modbus RTU: unit id, PDU, CRC16 (low byte first) over a serial port.
    /// </summary>
    public class ModbusRtu : Modbus
    {
        public string PortName { get; set; }

        public int Baudrate { get; set; } = 9600;

        private Stream _stream;

        public override void Open()
        {
            var port = new System.IO.Ports.SerialPort(PortName, Baudrate) { ReadTimeout = Timeout, WriteTimeout = Timeout };
            port.Open();
            _stream = port.BaseStream;
        }

        protected override byte[] SendCommand(byte host, byte[] pdu)
        {
            if (_stream == null)
            {
                Open();
            }
            byte[] request = new byte[1 + pdu.Length + 2];
            request[0] = host;
            Buffer.BlockCopy(pdu, 0, request, 1, pdu.Length);
            ushort crc = Crc16(request, request.Length - 2);
            request[request.Length - 2] = (byte)crc;
            request[request.Length - 1] = (byte)(crc >> 8);

            WriteLog("=>", request, request.Length);
            _stream.Write(request, 0, request.Length);

            // RTU has no length field: unit, function and one more byte tell the rest.
            byte[] reply = new byte[256];
            ReadExactly(_stream, reply, 0, 3);
            byte function = reply[1];
            int total;
            if ((function & 0x80) != 0)
            {
                total = 5;
            }
            else if (function >= 1 && function <= 4)
            {
                total = 3 + reply[2] + 2;
            }
            else
            {
                total = 8;
            }
            ReadExactly(_stream, reply, 3, total - 3);
            WriteLog("<=", reply, total);

            ushort got = (ushort)(reply[total - 2] | (reply[total - 1] << 8));
            if (got != Crc16(reply, total - 2))
            {
                throw new InvalidDataException("Modbus RTU reply CRC is wrong");
            }
            if (reply[0] != host)
            {
                throw new InvalidDataException("Modbus RTU reply is from unit " + reply[0] + ", expected " + host);
            }
            byte[] result = new byte[total - 3];
            Buffer.BlockCopy(reply, 1, result, 0, result.Length);
            return result;
        }

        /// <summary>
        /// CRC16/Modbus: poly 0xA001 (reflected 0x8005), init 0xFFFF.
        /// </summary>
        private static ushort Crc16(byte[] data, int count)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < count; i++)
            {
                crc ^= data[i];
                for (int bit = 0; bit < 8; bit++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
            }
            return crc;
        }
    }
}
