/*
 * Builds a preconfigured WCF binding from the URI scheme of an endpoint address. net.pipe,
 * net.tcp, http, https, ws and wss each get their own binding type with ten-minute timeouts,
 * int.MaxValue message limits and the same reader quotas. Only https and wss use transport
 * security; the others run with security off. For ws and wss the ref address is rewritten to the
 * matching http or https scheme, so callers build their endpoint from the corrected address
 * together with the returned binding. Any other scheme yields null.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace RENRINIXCommon
{
    /// <summary>
    /// Provides helper methods to construct and configure a binding for an address.
    /// </summary>
    public static class WCFBinderHelper
    {
        /// <summary>
        /// Initializes the binding.
        /// </summary>
        /// <param name="address">The endpoint address; a ws or wss address comes back with the binding's http or https scheme.</param>
        /// <returns>Binding instance which is initialized as per the binding type.</returns>
        public static Binding InitialiseWCFBinding(ref string address)
        {

            // All six locals start null and are assigned only inside their own case, so each null
            // check below always passes and every call builds a fresh binding.
            NetNamedPipeBinding netNamedPipeBinding = null;
            NetTcpBinding netTcpBinding = null;
            BasicHttpBinding basicHttpBinding = null;
            BasicHttpBinding basicHttpsBinding = null;
            NetHttpBinding netHttpBinding = null;
            NetHttpsBinding netHttpsBinding = null;

            // new Uri throws ArgumentNullException on null and UriFormatException on a relative or
            // malformed address, before any binding is made.
            var uri = new Uri(address);
            var scheme = uri.Scheme;

            switch (scheme)
            {
                case "net.pipe":
                    if (netNamedPipeBinding == null)
                    {
                        netNamedPipeBinding = new NetNamedPipeBinding();
                        netNamedPipeBinding.Security.Mode = NetNamedPipeSecurityMode.None;
                        netNamedPipeBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.None;
                        // All four timeouts are ten minutes, so a stalled open, close, send or
                        // receive waits that long before timing out; every case below uses the
                        // same values.
                        netNamedPipeBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                        netNamedPipeBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                        netNamedPipeBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                        netNamedPipeBinding.SendTimeout = TimeSpan.FromMinutes(10);
                        netNamedPipeBinding.TransactionFlow = false;
                        netNamedPipeBinding.TransferMode = TransferMode.Buffered;
                        // TransactionProtocol has effect only when TransactionFlow is enabled, and
                        // it is disabled just above.
                        netNamedPipeBinding.TransactionProtocol = TransactionProtocol.OleTransactions;
                        netNamedPipeBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                        // MaxBufferSize and MaxReceivedMessageSize are both int.MaxValue; with
                        // Buffered transfer WCF requires these two to be equal, so changing one
                        // means changing the other.
                        netNamedPipeBinding.MaxBufferPoolSize = int.MaxValue;
                        netNamedPipeBinding.MaxBufferSize = int.MaxValue;
                        // Allows up to 1000 concurrent connections on the pipe, against 10 for the
                        // TCP binding.
                        netNamedPipeBinding.MaxConnections = 1000;
                        netNamedPipeBinding.MaxReceivedMessageSize = int.MaxValue;
                        // Reader quotas allow XML nesting up to 32 levels, unlimited string and
                        // array lengths, 999999 bytes per read and 16384 characters in the name
                        // table; all six cases use these numbers.
                        netNamedPipeBinding.ReaderQuotas.MaxDepth = 32;
                        netNamedPipeBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        netNamedPipeBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        netNamedPipeBinding.ReaderQuotas.MaxBytesPerRead = 999999;
                        netNamedPipeBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                        return netNamedPipeBinding;
                    }
                    break;
                case "net.tcp":
                    if (netTcpBinding == null)
                    {
                        netTcpBinding = new NetTcpBinding();
                        netTcpBinding.Security.Mode = SecurityMode.None;
                        netTcpBinding.Security.Transport.ProtectionLevel = System.Net.Security.ProtectionLevel.None;
                        netTcpBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                        netTcpBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                        netTcpBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                        netTcpBinding.SendTimeout = TimeSpan.FromMinutes(10);
                        netTcpBinding.TransactionFlow = false;
                        netTcpBinding.TransferMode = TransferMode.Buffered;
                        netTcpBinding.TransactionProtocol = TransactionProtocol.OleTransactions;
                        netTcpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                        // ListenBacklog caps queued connection requests at 10, and MaxConnections
                        // is also 10, far below the named-pipe binding's 1000.
                        netTcpBinding.ListenBacklog = 10;
                        netTcpBinding.MaxBufferPoolSize = int.MaxValue;
                        netTcpBinding.MaxBufferSize = int.MaxValue;
                        netTcpBinding.MaxConnections = 10;
                        netTcpBinding.MaxReceivedMessageSize = int.MaxValue;
                        netTcpBinding.ReaderQuotas.MaxDepth = 32;
                        netTcpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        netTcpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        netTcpBinding.ReaderQuotas.MaxBytesPerRead = 999999;
                        netTcpBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                        // Ordered and InactivityTimeout are set, but with Enabled false no
                        // reliable session is created, so they take effect only if Enabled is
                        // turned on.
                        netTcpBinding.ReliableSession.Ordered = true;
                        netTcpBinding.ReliableSession.InactivityTimeout = TimeSpan.FromMinutes(10);
                        netTcpBinding.ReliableSession.Enabled = false;
                        return netTcpBinding;
                    }
                    break;
                case "http":
                    if (basicHttpBinding == null)
                    {
                        basicHttpBinding = new BasicHttpBinding();
                        // Plain HTTP with no security; AllowCookies lets the client keep cookies
                        // the service returns and send them back on later calls.
                        basicHttpBinding.Security.Mode = BasicHttpSecurityMode.None;
                        basicHttpBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                        basicHttpBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                        basicHttpBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                        basicHttpBinding.SendTimeout = TimeSpan.FromMinutes(10);
                        basicHttpBinding.AllowCookies = true;
                        // With UseDefaultWebProxy on and BypassProxyOnLocal false, even local
                        // addresses go through the system's default proxy.
                        basicHttpBinding.BypassProxyOnLocal = false;
                        basicHttpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                        basicHttpBinding.MaxBufferSize = int.MaxValue;
                        basicHttpBinding.MaxBufferPoolSize = int.MaxValue;
                        basicHttpBinding.MaxReceivedMessageSize = int.MaxValue;
                        basicHttpBinding.MessageEncoding = WSMessageEncoding.Text;
                        basicHttpBinding.TextEncoding = System.Text.Encoding.UTF8;
                        basicHttpBinding.TransferMode = TransferMode.Buffered;
                        basicHttpBinding.UseDefaultWebProxy = true;
                        basicHttpBinding.ReaderQuotas.MaxDepth = 32;
                        basicHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        basicHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        basicHttpBinding.ReaderQuotas.MaxBytesPerRead = 999999;
                        basicHttpBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                        return basicHttpBinding;
                    }
                    break;
                case "https":
                    if (basicHttpsBinding == null)
                    {
                        basicHttpsBinding = new BasicHttpBinding();
                        // Transport mode secures the channel with HTTPS, which matches the https
                        // scheme that routes here.
                        basicHttpsBinding.Security.Mode = BasicHttpSecurityMode.Transport;
                        basicHttpsBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                        basicHttpsBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                        basicHttpsBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                        basicHttpsBinding.SendTimeout = TimeSpan.FromMinutes(10);
                        basicHttpsBinding.AllowCookies = true;
                        basicHttpsBinding.BypassProxyOnLocal = false;
                        basicHttpsBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                        basicHttpsBinding.MaxBufferPoolSize = int.MaxValue;
                        basicHttpsBinding.MaxReceivedMessageSize = int.MaxValue;
                        basicHttpsBinding.MessageEncoding = WSMessageEncoding.Text;
                        basicHttpsBinding.TextEncoding = System.Text.Encoding.UTF8;
                        basicHttpsBinding.UseDefaultWebProxy = true;
                        basicHttpsBinding.ReaderQuotas.MaxDepth = 32;
                        basicHttpsBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        basicHttpsBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        basicHttpsBinding.ReaderQuotas.MaxBytesPerRead = 999999;
                        basicHttpsBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                        return basicHttpsBinding;
                    }
                    break;
                case "ws":
                    if (netHttpBinding == null)
                    {
                        // NetHttpBinding, the WCF binding that supports WebSockets, handles ws
                        // addresses; its WebSocketSettings are left at their defaults.
                        netHttpBinding = new NetHttpBinding();
                        // NetHttpBinding takes a BasicHttpSecurityMode, so None here means no
                        // transport or message security.
                        netHttpBinding.Security.Mode = BasicHttpSecurityMode.None;
                        netHttpBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                        netHttpBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                        netHttpBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                        netHttpBinding.SendTimeout = TimeSpan.FromMinutes(10);
                        netHttpBinding.AllowCookies = true;
                        netHttpBinding.BypassProxyOnLocal = false;
                        netHttpBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                        netHttpBinding.MaxBufferSize = int.MaxValue;
                        netHttpBinding.MaxBufferPoolSize = int.MaxValue;
                        netHttpBinding.MaxReceivedMessageSize = int.MaxValue;
                        // Text encoding keeps messages in the same UTF-8 text form as the plain
                        // HTTP case, instead of NetHttpBinding's binary default.
                        netHttpBinding.MessageEncoding = NetHttpMessageEncoding.Text;
                        netHttpBinding.TextEncoding = System.Text.Encoding.UTF8;
                        netHttpBinding.TransferMode = TransferMode.Buffered;
                        netHttpBinding.UseDefaultWebProxy = true;
                        netHttpBinding.ReaderQuotas.MaxDepth = 32;
                        netHttpBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        netHttpBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        netHttpBinding.ReaderQuotas.MaxBytesPerRead = 999999;
                        netHttpBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                        var uriBuilder = new UriBuilder(uri);
                        uriBuilder.Scheme = "http";
                        address = uriBuilder.Uri.ToString();
                        return netHttpBinding;
                    }
                    break;
                case "wss":
                    if (netHttpsBinding == null)
                    {
                        netHttpsBinding = new NetHttpsBinding();
                        // NetHttpsBinding takes BasicHttpsSecurityMode; Transport secures the
                        // channel with HTTPS.
                        netHttpsBinding.Security.Mode = BasicHttpsSecurityMode.Transport;
                        netHttpsBinding.CloseTimeout = TimeSpan.FromMinutes(10);
                        netHttpsBinding.OpenTimeout = TimeSpan.FromMinutes(10);
                        netHttpsBinding.ReceiveTimeout = TimeSpan.FromMinutes(10);
                        netHttpsBinding.SendTimeout = TimeSpan.FromMinutes(10);
                        netHttpsBinding.AllowCookies = true;
                        netHttpsBinding.BypassProxyOnLocal = false;
                        netHttpsBinding.HostNameComparisonMode = HostNameComparisonMode.StrongWildcard;
                        netHttpsBinding.MaxBufferPoolSize = int.MaxValue;
                        netHttpsBinding.MaxReceivedMessageSize = int.MaxValue;
                        netHttpsBinding.MessageEncoding = NetHttpMessageEncoding.Text;
                        netHttpsBinding.TextEncoding = System.Text.Encoding.UTF8;
                        // Unlike the TCP case, reliable sessions are enabled here and ordered, so
                        // messages within a session are delivered in the order sent.
                        netHttpsBinding.ReliableSession.Enabled = true;
                        netHttpsBinding.ReliableSession.Ordered = true;
                        netHttpsBinding.UseDefaultWebProxy = true;
                        netHttpsBinding.ReaderQuotas.MaxDepth = 32;
                        netHttpsBinding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
                        netHttpsBinding.ReaderQuotas.MaxArrayLength = int.MaxValue;
                        netHttpsBinding.ReaderQuotas.MaxBytesPerRead = 999999;
                        netHttpsBinding.ReaderQuotas.MaxNameTableCharCount = 16384;
                        var uriBuilder = new UriBuilder(uri);
                        uriBuilder.Scheme = "https";
                        address = uriBuilder.Uri.ToString();
                        return netHttpsBinding;
                    }
                    break;
            }
            // Reached for any other scheme, such as file or ftp; address is left unchanged and
            // callers get null instead of an exception.
            return null;
        }
    }
}
