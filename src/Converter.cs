/*
 * Converts data between WinRT buffers and streams, .NET streams, byte arrays and strings, and
 * renders a ValueSet as JSON-like text. Conversions that start from a .NET stream read it whole
 * through StreamToBytes, then write the array into a MemoryStream or an in-memory random access
 * stream. Random access streams are read from offset 0 through a new input stream.
 */
using System;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Windows.Foundation.Collections;
using Windows.Storage.Streams;

namespace IXVEVO.UtilsLib
{
	public class Converter
	{
		/// <summary>
		/// ValueSetの[文字列化	Json代替]
		/// </summary>
		public static String ValueSetToString(ValueSet value)
		{
			// Each entry becomes "[key:value], ". For example, a=1 and b=2 build "{[a:1], [b:2],
			// }", and the Replace below trims it to "{[a:1], [b:2]}". An empty set yields "{}".
			String str = "{";

			foreach (String key in value.Keys) {
				str += "[";
				str += key.ToString();
				str += ":" + value[key].ToString();
				str += "], ";
			}
			str += "}";
			str = str.Replace("], }", "]}");
			return str;
		}

		/// <summary>
		/// IBuffer to IRandomAccessStream
		/// </summary>
		public async static Task<IRandomAccessStream> BufferToRandomAccessStream(IBuffer buffer)
		{
			IRandomAccessStream randomStream = new InMemoryRandomAccessStream();
			DataWriter datawriter = new DataWriter(randomStream);
			datawriter.WriteBuffer(buffer, 0, buffer.Length);
			// StoreAsync commits the written bytes to the stream. Without awaiting it, the bytes
			// stay in the writer's buffer instead of reaching the stream.
			await datawriter.StoreAsync();

			return randomStream;
		}

		/// <summary>
		/// IRandomAccessStream to IBuffer
		/// </summary>
		public static IBuffer RandomAccessStreamToBuffer(IRandomAccessStream randomStream)
		{
			// A new input stream at offset 0 reads the whole content, whatever the random access
			// stream's current position is.
			Stream stream = randomStream.GetInputStreamAt(0).AsStreamForRead();
			MemoryStream memoryStream = new MemoryStream();

			if (null != stream) {
				var bytes = StreamToBytes(stream);
				if (null != bytes) {
					BinaryWriter writer = new BinaryWriter(memoryStream);
					writer.Write(bytes);
				}
			}
			var buffer = memoryStream.GetWindowsRuntimeBuffer();

			return buffer;
		}

		/// <summary>
		/// Stream to IRandomAccessStream
		/// </summary>
		public async static Task<IRandomAccessStream> StreamToRandomAccessStream(Stream stream)
		{
			byte[] data = StreamToBytes(stream);
			IRandomAccessStream randomStream = new InMemoryRandomAccessStream();
			DataWriter datawriter = new DataWriter(randomStream.GetOutputStreamAt(0));
			datawriter.WriteBytes(data);
			await datawriter.StoreAsync();
			return randomStream;
		}

		/// <summary>
		/// IRandomAccessStream to Stream
		/// </summary>
		public static Stream RandomAccessStreamToStream(IRandomAccessStream randomStream)
		{
			return randomStream.GetInputStreamAt(0).AsStreamForRead();
		}

		/// <summary>
		/// IBuffer to Stream
		/// </summary>
		public static Stream BufferToStream(IBuffer buffer)
		{
			return buffer.AsStream();
		}

		/// <summary>
		/// Stream to IBuffer
		/// </summary>
		public static IBuffer StreamToBuffer(Stream stream)
		{
			var memoryStream = new MemoryStream();
			if (null != stream) {
				var bytes = StreamToBytes(stream);
				if (null != bytes) {
					BinaryWriter writer = new BinaryWriter(memoryStream);
					writer.Write(bytes);
				}
			}
			// The range from 0 to Length limits the buffer to the bytes actually written, not the
			// MemoryStream's larger capacity.
			return memoryStream.GetWindowsRuntimeBuffer(0, (Int32)memoryStream.Length);
		}

		/// <summary>
		/// IRandomAccessStream to FileInputStream
		/// </summary>
		public static FileInputStream RandomAccessStreamToFileInputStream(IRandomAccessStream randomStream)
		{
			// The as cast yields null when the input stream is not a FileInputStream.
			return randomStream.GetInputStreamAt(0) as FileInputStream;
		}

		/// <summary>
		/// IRandomAccessStream to FileOutputStream
		/// </summary>
		public static FileOutputStream RandomAccessStreamToFileOutputStream(IRandomAccessStream randomStream)
		{
			return randomStream.GetOutputStreamAt(0) as FileOutputStream;
		}

		/// <summary>
		/// string to IBuffer
		/// </summary>
		public static IBuffer StringToBuffer(string str)
		{
			using (InMemoryRandomAccessStream ms = new InMemoryRandomAccessStream())
			{
				using (DataWriter dw = new DataWriter(ms))
				{
					dw.WriteString(str);
					// DetachBuffer hands back the written text as a buffer before the writer and
					// stream are disposed, so the result outlives both.
					return dw.DetachBuffer();
				}
			}
		}

		/// <summary>
		/// IBuffer to string
		/// </summary>
		public static string BufferToString(IBuffer buffer)
		{
			using (DataReader dr = DataReader.FromBuffer(buffer)) {
				string str = dr.ReadString(buffer.Length);

				return str;
			}
		}

		/// <summary>
		/// byte[] to IBuffer
		/// </summary>
		public static IBuffer BytesToBuffer(byte[] bytes)
		{
			using (var dw = new DataWriter())
			{
				dw.WriteBytes(bytes);
				return dw.DetachBuffer();
			}
		}

		/// <summary>
		/// IBuffer to byte[]
		/// </summary>
		public static byte[] BufferToBytes(IBuffer buffer)
		{
			using (var dr = DataReader.FromBuffer(buffer))
			{
				var bytes = new byte[buffer.Length];
				dr.ReadBytes(bytes);
				return bytes;
			}
		}


		/// <summary>
		/// Stream to byte[]
		/// </summary>
		public static byte[] StreamToBytes(Stream stream)
		{
			// Seekable streams are read in one step at their full length, then rewound so a caller
			// can read them again.
			if (stream.CanSeek)
			{
				byte[] buffer = new byte[stream.Length];
				stream.Seek(0, SeekOrigin.Begin);
				stream.ReadExactly(buffer, 0, buffer.Length);
				stream.Seek(0, SeekOrigin.Begin);
				return buffer;
			}

			// Unseekable streams fill a 32 KB array that doubles when full. For example, 40,000
			// bytes first fill 32,768; the probed byte grows the array to 65,536 with 32,769
			// stored; the rest brings the count to 40,000, and the tail is trimmed below.
			var bytes = new byte[0x8000];
			var bytesRead = 0;
			int read;
			while ((read = stream.Read(bytes, bytesRead, bytes.Length - bytesRead)) > 0)
			{
				bytesRead += read;
				if (bytesRead == bytes.Length)
				{
					// A full array is probed with one extra byte. At end of stream the array is
					// returned as is, since its size is exact; otherwise the byte is kept in the
					// grown copy.
					var nextByte = stream.ReadByte();
					if (nextByte == -1)
					{
						return bytes;
					}

					var newBytes = new byte[bytes.Length * 2];
					Array.Copy(bytes, newBytes, bytes.Length);
					newBytes[bytesRead] = (byte)nextByte;
					bytes = newBytes;
					++bytesRead;
				}
			}

			var result = new byte[bytesRead];
			Array.Copy(bytes, result, bytesRead);
			return result;
		}

		/// <summary>
		/// byte[] to Stream
		/// </summary>
		public static Stream BytesToStream(byte[] bytes)
		{
			// The MemoryStream wraps the given array, so it cannot grow beyond it.
			return new MemoryStream(bytes);
		}
	}
}
