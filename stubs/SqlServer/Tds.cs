// Stand-in for SQL Server (see Program.cs): TDS packets, and the tokens that answer the client.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
	internal static class PacketType
	{
		public const byte SqlBatch = 0x01, Rpc = 0x03, Reply = 0x04, Attention = 0x06, TransactionManager = 0x0E, Login7 = 0x10, PreLogin = 0x12;
	}

	/// <summary>Reads whole TDS messages (their packets joined) and writes replies split into packets.</summary>
	internal class TdsStream
	{
		readonly NetworkStream stream;
		public int PacketSize = 4096;

		public TdsStream(NetworkStream stream)
		{
			this.stream = stream;
		}

		/// <summary>Returns the next message's type and body, or null when the client has gone.</summary>
		public byte[] ReadMessage(out byte type)
		{
			type = 0;
			var body = new MemoryStream();
			byte[] header = new byte[8];
			while (true)
			{
				if (!ReadExactly(header, 8))
				{
					return null;
				}
				type = header[0];
				int length = (header[2] << 8) | header[3];
				byte[] data = new byte[length - 8];
				if (!ReadExactly(data, data.Length))
				{
					return null;
				}
				body.Write(data, 0, data.Length);
				if ((header[1] & 0x01) != 0)
				{
					return body.ToArray();
				}
			}
		}

		bool ReadExactly(byte[] buffer, int count)
		{
			int read = 0;
			while (read < count)
			{
				int n = stream.Read(buffer, read, count - read);
				if (n <= 0)
				{
					return false;
				}
				read += n;
			}
			return true;
		}

		public void WriteMessage(byte type, byte[] body)
		{
			int max = PacketSize - 8, offset = 0;
			byte packetId = 1;
			do
			{
				int n = Math.Min(max, body.Length - offset);
				bool last = offset + n >= body.Length;
				byte[] packet = new byte[n + 8];
				packet[0] = type;
				packet[1] = (byte)(last ? 0x01 : 0x00);
				packet[2] = (byte)((n + 8) >> 8);
				packet[3] = (byte)(n + 8);
				// Bytes 4 and 5, where SQL Server puts the session's SPID, stay zero in this stub.
				packet[6] = packetId++;
				Buffer.BlockCopy(body, offset, packet, 8, n);
				stream.Write(packet, 0, packet.Length);
				offset += n;
			}
			while (offset < body.Length);
			stream.Flush();
		}
	}

	/// <summary>Builds the token stream of one reply.</summary>
	internal class TokenWriter
	{
		public const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
		public readonly MemoryStream Body = new MemoryStream();
		readonly BinaryWriter w;

		public TokenWriter()
		{
			w = new BinaryWriter(Body, Encoding.Unicode);
		}

		public BinaryWriter Writer => w;

		public void BVarChar(string s)
		{
			s = s ?? "";
			w.Write((byte)s.Length);
			w.Write(Encoding.Unicode.GetBytes(s));
		}

		public void UsVarChar(string s)
		{
			s = s ?? "";
			w.Write((ushort)s.Length);
			w.Write(Encoding.Unicode.GetBytes(s));
		}

		byte[] Token(byte token, Action<TokenWriter> fill)
		{
			var inner = new TokenWriter();
			fill(inner);
			byte[] data = inner.Body.ToArray();
			w.Write(token);
			w.Write((ushort)data.Length);
			w.Write(data);
			return data;
		}

		public void EnvChange(byte kind, string newValue, string oldValue)
		{
			Token(0xE3, t => { t.w.Write(kind); t.BVarChar(newValue); t.BVarChar(oldValue); });
		}

		public void EnvChangeBytes(byte kind, byte[] newValue, byte[] oldValue)
		{
			Token(0xE3, t =>
			{
				t.w.Write(kind);
				t.w.Write((byte)newValue.Length);
				t.w.Write(newValue);
				t.w.Write((byte)oldValue.Length);
				t.w.Write(oldValue);
			});
		}

		public void LoginAck(string program)
		{
			Token(0xAD, t =>
			{
				t.w.Write((byte)1);
				t.w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
				t.BVarChar(program);
				t.w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
			});
		}

		/// <summary>An ERROR token (0xAA) or, for severity 10 and below, an INFO token (0xAB).</summary>
		public void Message(int number, byte state, byte severity, string text, string server, int line)
		{
			Token(severity > 10 ? (byte)0xAA : (byte)0xAB, t =>
			{
				t.w.Write(number);
				t.w.Write(state);
				t.w.Write(severity);
				t.UsVarChar(text);
				t.BVarChar(server);
				// The procedure name is always empty here, whereas SQL Server names the procedure
				// that raised the message.
				t.BVarChar("");
				t.w.Write(line);
			});
		}

		public void Done(byte token, ushort status, long rowCount)
		{
			w.Write(token);
			w.Write(status);
			// The current-command field is fixed in this stub; SQL Server reports the statement
			// this DONE closes.
			w.Write((ushort)0xC1);
			w.Write(rowCount);
		}

		public void ReturnStatus(int value)
		{
			w.Write((byte)0x79);
			w.Write(value);
		}

		/// <summary>A RETURNVALUE token: an OUTPUT parameter (status 1) or a function's result (status 2, no name).</summary>
		public void ReturnValue(int ordinal, string name, byte status, Column type, object value)
		{
			w.Write((byte)0xAC);
			w.Write((ushort)ordinal);
			BVarChar(name);
			w.Write(status);
			type.WriteTypeInfo(w);
			type.WriteValue(w, value);
		}

		public byte[] ToArray() => Body.ToArray();
	}
}
