/*
 * Extension helpers for sockets and ports: closing a socket after draining and logging pending
 * bytes, testing whether a socket is still connected, setting TCP keep-alive timing, and checking
 * whether a local TCP or UDP port already has a listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;




namespace SCADA.Comm {
	public static class SocketEx {
		/// <summary>
		/// A null socket returns at once; each of the three steps swallows its own exceptions, so a
		/// failed drain or shutdown still reaches Close.
		/// </summary>
		public static void SafeClose(this Socket socket) {
			if (socket == null) return;
			try {
				// Reads until Available is 0, logging each discarded block in hex.
				while (socket?.Available > 0) {
					byte[] buffer = new byte[socket.Available];
					socket.Receive(buffer);
					$"丢弃socket关闭前的缓存: {buffer.ByteToHexStr()}".PrintDebugLine();
				}
			} catch (Exception) {
			}

			try {
				socket?.Shutdown(SocketShutdown.Both);
			} catch { }

			try {
				socket?.Close();
			} catch {
			}
			socket = null;
		}
		/// <summary>
		/// Poll waits up to 1000 microseconds. A readable socket with nothing available means the
		/// peer closed, giving false; Poll false, or data available, with Connected still true,
		/// gives true, and any exception gives false.
		/// </summary>
		public static bool IsConnected(this Socket socket) {
			try {
				if (!socket.Connected) {
					return false;
				}
				return ((!(socket?.Poll(1000, SelectMode.SelectRead) == true) || socket == null || socket.Available != 0) && socket.Connected);
			} catch (Exception) {
			}
			return false;
		}

		/// <summary>
		/// Builds the 12-byte argument from three 32-bit values in machine byte order: on/off, idle
		/// time and probe interval, both in milliseconds, defaulting to 30000 and 10000. It also
		/// turns DontLinger on.
		/// </summary>
		public static void KeepAlive(this Socket socket, int onOff, int keepAliveTime = 30000, int keepAliveInterval = 10000) {

			if (socket == null) return;
			List<byte> list = new List<byte>();
			list.AddRange(BitConverter.GetBytes(onOff));
			list.AddRange(BitConverter.GetBytes(keepAliveTime));
			list.AddRange(BitConverter.GetBytes(keepAliveInterval));
			socket.IOControl(IOControlCode.KeepAliveValues, list.ToArray(), null);
			socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.DontLinger, true);
		}

		/// <summary>
		/// Checks the active TCP listeners on any local address for the port; UdpPortIsUsed does
		/// the same for UDP listeners but is called as a plain static method.
		/// </summary>
		public static bool PortIsUsed(this int port) {
			IPGlobalProperties iproperties = IPGlobalProperties.GetIPGlobalProperties();
			var ipEndPointArray = iproperties.GetActiveTcpListeners();
			return ipEndPointArray.Any(t => t.Port == port);
		}

		public static bool UdpPortIsUsed(int port) {
			IPGlobalProperties iproperties = IPGlobalProperties.GetIPGlobalProperties();
			var ipEndPointArray = iproperties.GetActiveUdpListeners();
			return ipEndPointArray.Any(t => t.Port == port);
		}
	}
}
