// On Windows the serial devices come from the system's device list; here from SerialPort.GetPortNames(), one
// "Serial port (name)" entry per port of the machine.
using System.Collections;
using System.IO.Ports;

namespace PrineVio
{
    /// <summary>
    /// The serial ports of the machine, each shown as "name (port)".
    /// </summary>
    public class DeviceInfo
    {
        public class SerialDevice
        {
            public string Name;
            public string Port;

            public override string ToString()
            {
                return Name + " (" + Port + ")";
            }
        }

        public ArrayList getAllSerialDevice()
        {
            ArrayList list = new ArrayList();
            foreach (string port in SerialPort.GetPortNames())
            {
                SerialDevice d = new SerialDevice();
                d.Name = "Serial port";
                d.Port = port;
                list.Add(d);
            }
            return list;
        }
    }
}
