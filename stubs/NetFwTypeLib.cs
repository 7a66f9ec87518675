/*
 * Stand-in for the Windows Firewall COM types (NetFwTypeLib), which can't be had off Windows. It
 * holds only the types and members that OpenPort uses. The globally open ports of the current
 * profile are kept in a text file, one line a port ("port protocol name"), named by the
 * NETFW_PORTS variable, else firewall-ports.txt in the program's folder.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace NetFwTypeLib
{
    public enum NET_FW_SCOPE_ { NET_FW_SCOPE_ALL }
    public enum NET_FW_IP_PROTOCOL_ { NET_FW_IP_PROTOCOL_TCP }
    public enum NET_FW_IP_VERSION_ { NET_FW_IP_VERSION_ANY }

    public interface INetFwOpenPort
    {
        string Name { get; set; }
        int Port { get; set; }
        NET_FW_SCOPE_ Scope { get; set; }
        NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        NET_FW_IP_VERSION_ IpVersion { get; set; }
        bool Enabled { get; set; }
    }

    public class NetFwOpenPort : INetFwOpenPort
    {
        public string Name { get; set; }
        public int Port { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        public NET_FW_IP_VERSION_ IpVersion { get; set; }
        public bool Enabled { get; set; }
    }

    public class INetFwOpenPorts
    {
        public void Add(INetFwOpenPort port)
        {
            string file = Environment.GetEnvironmentVariable("NETFW_PORTS") ??
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "firewall-ports.txt");
            string key = port.Port + " " + port.Protocol + " ";
            List<string> lines = new List<string>(File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
            lines.RemoveAll(l => l.StartsWith(key));
            if (port.Enabled)
                lines.Add(key + port.Name);
            File.WriteAllLines(file, lines.ToArray());
        }
    }

    public class INetFwProfile
    {
        public INetFwOpenPorts GloballyOpenPorts = new INetFwOpenPorts();
    }

    public class INetFwPolicy
    {
        public INetFwProfile CurrentProfile = new INetFwProfile();
    }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public class NetFwMgr : INetFwMgr
    {
        private INetFwPolicy policy = new INetFwPolicy();
        public INetFwPolicy LocalPolicy { get { return policy; } }
    }
}
