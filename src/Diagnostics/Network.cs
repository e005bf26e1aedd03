using System;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;

namespace TELRERIX.Diagnostics
{
    class Network
    {

        // Using .GetLocalIPAddress() is marked as depricated becuase of an issue with multiple IP addresses.
        [Obsolete("There is no replacement for this method")]
        public static string GetLocalIPAddress()
        {
            var host = Dns.GetHostEntry(Dns.GetHostName());
            // Only IPv4 addresses are considered, and the first one in the DNS order is returned.
            foreach (var ip in host.AddressList.Where(ip => ip.AddressFamily == AddressFamily.InterNetwork))
            {
                return ip.ToString();
            }
            // Reached only when the host has no IPv4 address at all.
            throw new Exception("Local IP Address Not Found!");
        }

        /// <summary>
        /// Returns true only on an echo reply; other statuses return false, while a bad address or
        /// a send failure throws rather than returning false.
        /// </summary>
        public static bool Ping(string ip)
        {
            using Ping pingSender = new Ping();
            PingOptions options = new PingOptions();

            // Use the default Ttl value which is 128,
            // but change the fragmentation behavior.
            options.DontFragment = true;

            // Create a buffer of 32 bytes of data to be transmitted.
            string data = "aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa";
            // The ASCII string is 32 characters, so the echo payload is 32 bytes.
            byte[] buffer = Encoding.ASCII.GetBytes(data);
            // Timeout is in milliseconds; a host slower than 120 ms to answer counts as
            // unreachable and returns false.
            int timeout = 120;
            PingReply reply = pingSender.Send(ip, timeout, buffer, options);
            if (reply == null)
                throw new ArgumentNullException("pingSender.Send (ip, timeout, buffer, options)");

            if (reply.Status == IPStatus.Success)
            {
                Console.WriteLine("Address: {0}", reply.Address.ToString());
                Console.WriteLine("RoundTrip time: {0}", reply.RoundtripTime);
                Console.WriteLine("Time to live: {0}", reply.Options.Ttl);
                Console.WriteLine("Don't fragment: {0}", reply.Options.DontFragment);
                Console.WriteLine("Buffer size: {0}", reply.Buffer.Length);
                return true;
            }
            else
            {
                return false;
            }      

        }


        // Using .IsConnected() is marked as depricated becuase of an issue with detecting some types of network connections.
        [Obsolete("There is no replacement for this method")]
        public static bool IsConnected()
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
