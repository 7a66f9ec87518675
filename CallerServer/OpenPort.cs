using NetFwTypeLib;

namespace CallerServer
{
    public class OpenPort
    {
        /// <summary>
        /// 在防火墙当前配置中打开端口
        /// </summary>
        public static void GloballyOpenPort(string name, int port, NET_FW_SCOPE_ scope, NET_FW_IP_PROTOCOL_ protocol, NET_FW_IP_VERSION_ ipVersion)
        {
            INetFwMgr mgr = new NetFwMgr();
            INetFwOpenPort openPort = new NetFwOpenPort();
            openPort.Name = name;
            openPort.Port = port;
            openPort.Scope = scope;
            openPort.Protocol = protocol;
            openPort.IpVersion = ipVersion;
            openPort.Enabled = true;
            mgr.LocalPolicy.CurrentProfile.GloballyOpenPorts.Add(openPort);
        }
    }
}
