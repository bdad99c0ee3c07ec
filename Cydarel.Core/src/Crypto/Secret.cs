/*
 * Stores and reads back a short string in a byte stream, placed after the byte pair 0x21 0xFE,
 * which in GIF opens a comment extension. Read(Stream) scans for that pair, records the offset of
 * the following length byte in the shared position field, and returns that many bytes as
 * characters. The other Read overloads run it on the embedded logo.gif resource or on a file.
 * Write must call Read first to set position, then cuts the file there and writes the block built
 * by GenerateComment.
 */
using System;
using System.IO;
using System.Reflection;
using Cydarel.Core.Resource;
using Cydarel.Core.License;

namespace Cydarel.Core.Crypto
{
	public class Secret
	{
		/// <summary>
		/// Offset of the length byte after the marker, or the stream length when no marker was
		/// found; it is -1 only before the first Read, and Write uses whatever the preceding Read
		/// left.
		/// </summary>
		private long position = -1;
		private CydarelLicense _lic=null;

		public Secret()
		{
			_lic = CydarelLicenseManager.Validate(this.GetType());
		}

		public string Read()
		{
			Assembly entryAssembly = null;
			ResourceHandler handler = null;
			string tmp = null;

			entryAssembly = Assembly.GetAssembly(this.GetType());
			handler=new ResourceHandler("Cydarel.Core.logo.gif",entryAssembly);
			tmp = Read(handler.CreateResourceStream("Cydarel.Core.logo.gif"));
			handler.Dispose();
			return tmp;
		}

		public string Read(FileInfo file)
		{
			Stream stream = null;
			string tmp = null;

			stream = file.Open(FileMode.Open, FileAccess.Read);
			tmp = Read(stream);
			stream.Close();
			return tmp;
		}

		public string Read(Stream stream)
		{
			int currentByte = 0;
			string hexaString = null;
			bool match = false;
			string returnString = null;
			int length = 0;
			int lcount = 0;

			// A byte ends the marker only when it is 0xFE and the byte before it was 0x21; match
			// carries that one-byte memory.
			while ((currentByte = stream.ReadByte()) != -1)
			{
				hexaString = Convert.ToString(currentByte, 16);

				if (hexaString.ToLower().CompareTo("fe") == 0)
				{
					if (match)
					{
						position = stream.Position;
						break;
					}
				}

				match = false;
				if (hexaString.ToLower().CompareTo("21") == 0)
				{
					match = true;
				}
				else
					match = false;
			}

			if (position == -1)
			{
				position = stream.Length;
			}


			// Example: bytes 21 FE 03 41 42 43 put position at the 03, so length is 3 and the
			// result is "ABC"; with no marker the read starts at the end and null is returned.
			stream.Position = position;
			length = stream.ReadByte();
			while ((currentByte = stream.ReadByte()) != -1)
			{
				returnString = returnString + Convert.ToChar(currentByte);
				lcount++;
				if (lcount == length)
					break;
			}

			return returnString;
		}

		public void Write(FileInfo file, string data)
		{
			Stream stream = null;

			int[] appendData = null;

			if (data.Length > 255)
			{
				throw new FormatException(
					"Es sind nur Werte mit maximaler Länge von 255 Zeichen möglich");
			}

			try
			{
				stream = file.Open(FileMode.Open, FileAccess.ReadWrite);

				Read(stream);

				// With no marker, step back one byte so the new block overwrites the last byte;
				// otherwise step back two to the 0x21 so the old block is replaced from its start.
				if (stream.Length == position)
				{
					position --;
				}
				else
				{
					position-=2;
					stream.Position = position;

					for (long i = position; i < stream.Position; i++)
					{
						stream.WriteByte(Convert.ToByte("00", 16));
					}
					
					stream.Flush();
				}

				appendData = this.GenerateComment(data);

				stream.Position = position;

				stream.SetLength(position + appendData.Length);

				for (int i = 0; i < appendData.Length; i++)
				{
					stream.WriteByte(Convert.ToByte(appendData[i].ToString()));
				}
			}
			catch 
			{
			}
			finally
			{
				if(stream!=null) 
				{
					stream.Flush();
					stream.Close();
				}
				
			}
		}
		
		private int[] GenerateComment(string data)
		{
			int[] bytes = null;
			char character;
			string hexaString = null;

			// For "AB" the array has 8 entries: 0x21, 0xFE, 2, 0x41, 0x42, 0, 0, 0x3B; the length
			// in slot 2 fits one byte because Write rejects more than 255 characters.
			bytes = new int[data.Length + 6];
			bytes[0] = Convert.ToInt32("21", 16);
			bytes[1] = Convert.ToInt32("FE", 16);
			bytes[2] = Convert.ToInt32(data.Length);

			int ii = 0;

			for (ii = 0; ii < data.Length; ii ++)
			{
				character = Convert.ToChar(data.Substring(ii, 1));
				hexaString = Convert.ToString((int)character, 16);
				bytes[ii + 3] = Convert.ToInt32(hexaString, 16);
			}

			bytes[data.Length + 4] = Convert.ToInt32("00", 16);
			bytes[data.Length + 5] = Convert.ToInt32("3B", 16);

			return bytes;
		}

	}
}
