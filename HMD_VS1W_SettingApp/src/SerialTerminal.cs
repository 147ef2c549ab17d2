/*
 * Carries one command at a time over a serial port at 115200 baud, 8N1, with ASCII text, lines
 * ended by "\r\n" and 10-second read and write timeouts. Send requires an empty input buffer and
 * the device's echo, and Receive takes the reply line.
 */
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;

namespace HMD_VS1W_SettingApp
{
    public class SerialTerminal
    {
        private SerialPort serialPort;

        public bool EnableDebug { get; set; } = false;

        public SerialTerminal()
        {
            serialPort = new SerialPort()
            {
                BaudRate = 115200,
                DataBits = 8,
                Parity = Parity.None,
                StopBits = StopBits.One,
                Handshake = Handshake.None,
                ReadTimeout = 10000,
                WriteTimeout = 10000,
                Encoding = Encoding.ASCII,
                NewLine = "\r\n"
            };
        }

        public void Open(string portName)
        {
            serialPort.PortName = portName;
            serialPort.Open();

            // Clear garbled data
            serialPort.Write(" @@@@@@@@@\r");
            Thread.Sleep(500);
            // Whatever the device answers within the pause is discarded, so the first Send finds
            // an empty buffer.
            serialPort.ReadExisting();
        }

        public void Close()
        {
            serialPort.Close();
        }

        public void Send(string command)
        {
            // Leftover bytes would shift every later reply, so they are treated as a protocol
            // error.
            if (serialPort.BytesToRead > 0) throw new InvalidDataException("Unexpected read buffer");

            command = command + "\r";
            serialPort.Write(command);

            // ReadLine drops only the "\r\n" terminator, so the echo must keep the sent carriage
            // return. For "fr", the device's bytes must be "fr\r\r\n".
            if (serialPort.ReadLine() != command) throw new InvalidDataException("Incorrect echo");

            Thread.Sleep(100);
        }

        public string Receive()
        {
            return serialPort.ReadLine();
        }
    }
}
