// Stand-in of Mono.Android's Java.Net.NetworkInterface (this machine's real interfaces and
// addresses, read through System.Net.NetworkInformation), Java.Util.IEnumeration, and the
// Android.Net.Wifi enums that a WifiConfiguration is filled with.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using NI = System.Net.NetworkInformation;

namespace Java.Util
{
    public interface IEnumeration : Android.Runtime.IJavaObject
    {
        bool HasMoreElements { get; }
        Java.Lang.Object NextElement();
    }
    class ListEnumeration : Java.Lang.Object, IEnumeration
    {
        readonly IEnumerator<Java.Lang.Object> items; bool more;
        public ListEnumeration(IEnumerable<Java.Lang.Object> list) { items = list.ToList().GetEnumerator(); more = items.MoveNext(); }
        public bool HasMoreElements => more;
        public Java.Lang.Object NextElement()
        {
            // This throws InvalidOperationException, not Java's NoSuchElementException.
            if (!more) throw new System.InvalidOperationException("NoSuchElementException");
            var o = items.Current; more = items.MoveNext(); return o;
        }
    }
}

namespace Java.Net
{
    public class InterfaceAddress : Java.Lang.Object
    {
        internal InterfaceAddress(InetAddress address, InetAddress broadcast) { Address = address; Broadcast = broadcast; }
        public InetAddress Address { get; }
        /// <summary>The IPv4 broadcast address (null for IPv6), from the address and its mask.</summary>
        public InetAddress Broadcast { get; }
    }

    /// <summary>One of this machine's network interfaces, with its real addresses.</summary>
    public sealed class NetworkInterface : Java.Lang.Object
    {
        readonly NI.NetworkInterface nic;
        NetworkInterface(NI.NetworkInterface nic) { this.nic = nic; }
        public string Name => nic.Name;
        public static Java.Util.IEnumeration NetworkInterfaces => new Java.Util.ListEnumeration(NI.NetworkInterface.GetAllNetworkInterfaces().Select(n => new NetworkInterface(n)));
        IEnumerable<NI.UnicastIPAddressInformation> Unicast => nic.GetIPProperties().UnicastAddresses;
        public Java.Util.IEnumeration InetAddresses => new Java.Util.ListEnumeration(Unicast.Select(u => Wrap(u.Address)));
        public IList<InterfaceAddress> InterfaceAddresses => Unicast.Select(u =>
        {
            if (u.Address.AddressFamily != AddressFamily.InterNetwork) return new InterfaceAddress(Wrap(u.Address), null);
            uint ip = ToUInt(u.Address), mask = ToUInt(u.IPv4Mask);
            return new InterfaceAddress(Wrap(u.Address), Wrap(FromUInt(ip | ~mask)));
        }).ToList();

        internal static InetAddress Wrap(IPAddress a) => a.AddressFamily == AddressFamily.InterNetwork ? (InetAddress)new Inet4Address(a) : new Inet6Address(a);
        static uint ToUInt(IPAddress a) { var b = a.GetAddressBytes(); return (uint)(b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3]); }
        static IPAddress FromUInt(uint v) => new IPAddress(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v });
    }
}

namespace Android.Net.Wifi
{
    public enum AuthAlgorithmType { Open = 0, Shared = 1, Leap = 2 }
    public enum GroupCipherType { Wep40 = 0, Wep104 = 1, Tkip = 2, Ccmp = 3 }
    public enum PairwiseCipherType { None = 0, Tkip = 1, Ccmp = 2 }
    public enum KeyManagementType { None = 0, WpaPsk = 1, WpaEap = 2, Ieee8021x = 3 }
    public enum ProtocolType { Wpa = 0, Rsn = 1 }
    public enum WifiStatus { Current = 0, Disabled = 1, Enabled = 2 }
}
