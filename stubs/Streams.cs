// Stands in for Windows Runtime's Windows.Storage.Streams and its .NET stream and buffer extensions,
// which only Windows has: own code written from Converter's calls, moving the bytes through .NET streams.
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Windows.Storage.Streams;

namespace Windows.Storage.Streams
{
	public interface IBuffer
	{
		uint Length { get; }
	}

	public interface IInputStream : IDisposable
	{
	}

	public interface IOutputStream : IDisposable
	{
	}

	public interface IRandomAccessStream : IInputStream, IOutputStream
	{
		IInputStream GetInputStreamAt(ulong position);

		IOutputStream GetOutputStreamAt(ulong position);
	}

	internal class ByteBuffer : IBuffer
	{
		internal readonly byte[] Bytes;

		internal ByteBuffer(byte[] bytes)
		{
			Bytes = bytes;
		}

		public uint Length
		{
			get { return (uint)Bytes.Length; }
		}
	}

	/// <summary>
	/// A position in a .NET stream, which the streams below read from and write to
	/// </summary>
	public abstract class StreamAt : IDisposable
	{
		internal readonly Stream Stream;
		private long position;

		internal StreamAt(Stream stream, ulong position)
		{
			Stream = stream;
			this.position = (long)position;
		}

		internal byte[] ReadToEnd()
		{
			Stream.Position = position;
			var bytes = new byte[Stream.Length - position];
			Stream.ReadExactly(bytes);
			return bytes;
		}

		internal void Write(byte[] bytes)
		{
			Stream.Position = position;
			Stream.Write(bytes);
			position += bytes.Length;
		}

		public virtual void Dispose()
		{
		}
	}

	internal class StreamPart : StreamAt, IInputStream, IOutputStream
	{
		internal StreamPart(Stream stream, ulong position) : base(stream, position)
		{
		}
	}

	public class FileInputStream : StreamAt, IInputStream
	{
		internal FileInputStream(Stream stream, ulong position) : base(stream, position)
		{
		}
	}

	public class FileOutputStream : StreamAt, IOutputStream
	{
		internal FileOutputStream(Stream stream, ulong position) : base(stream, position)
		{
		}
	}

	public class InMemoryRandomAccessStream : StreamAt, IRandomAccessStream
	{
		public InMemoryRandomAccessStream() : base(new MemoryStream(), 0)
		{
		}

		public IInputStream GetInputStreamAt(ulong position)
		{
			return new StreamPart(Stream, position);
		}

		public IOutputStream GetOutputStreamAt(ulong position)
		{
			return new StreamPart(Stream, position);
		}

		public override void Dispose()
		{
			Stream.Dispose();
		}
	}

	/// <summary>
	/// A random-access stream on a file, made where missing
	/// </summary>
	public class FileRandomAccessStream : StreamAt, IRandomAccessStream
	{
		/// <summary>
		/// Opens or creates the file from a path in a public constructor. The Windows Runtime
		/// FileRandomAccessStream has no public constructor and is opened through its static
		/// OpenAsync methods.
		/// </summary>
		public FileRandomAccessStream(string path) : base(new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite), 0)
		{
		}

		public IInputStream GetInputStreamAt(ulong position)
		{
			return new FileInputStream(Stream, position);
		}

		public IOutputStream GetOutputStreamAt(ulong position)
		{
			return new FileOutputStream(Stream, position);
		}

		public override void Dispose()
		{
			Stream.Dispose();
		}
	}

	/// <summary>
	/// Holds written bytes until StoreAsync puts them into the output stream or DetachBuffer hands them back
	/// </summary>
	public class DataWriter : IDisposable
	{
		private readonly MemoryStream held = new MemoryStream();
		private readonly StreamAt output;

		public DataWriter()
		{
		}

		public DataWriter(IOutputStream outputStream)
		{
			output = (StreamAt)outputStream;
		}

		public void WriteBytes(byte[] bytes)
		{
			held.Write(bytes);
		}

		public void WriteBuffer(IBuffer buffer, uint start, uint count)
		{
			held.Write(((ByteBuffer)buffer).Bytes, (int)start, (int)count);
		}

		public uint WriteString(string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			WriteBytes(bytes);
			return (uint)bytes.Length;
		}

		public Task<uint> StoreAsync()
		{
			byte[] bytes = Detach();
			output.Write(bytes);
			return Task.FromResult((uint)bytes.Length);
		}

		public IBuffer DetachBuffer()
		{
			return new ByteBuffer(Detach());
		}

		private byte[] Detach()
		{
			byte[] bytes = held.ToArray();
			held.SetLength(0);
			return bytes;
		}

		/// <summary>
		/// Does nothing in this stub. The Windows Runtime DataWriter closes the stream it writes to
		/// when disposed, unless DetachStream was called first.
		/// </summary>
		public void Dispose()
		{
		}
	}

	public class DataReader : IDisposable
	{
		private readonly MemoryStream source;

		private DataReader(byte[] bytes)
		{
			source = new MemoryStream(bytes, false);
		}

		public static DataReader FromBuffer(IBuffer buffer)
		{
			return new DataReader(((ByteBuffer)buffer).Bytes);
		}

		public void ReadBytes(byte[] bytes)
		{
			source.ReadExactly(bytes);
		}

		/// <summary>
		/// Reads the given count of UTF-8 bytes as text
		/// </summary>
		public string ReadString(uint count)
		{
			var bytes = new byte[count];
			ReadBytes(bytes);
			return Encoding.UTF8.GetString(bytes);
		}

		public void Dispose()
		{
			source.Dispose();
		}
	}
}

namespace System.IO
{
	public static class WindowsRuntimeStreamExtensions
	{
		/// <summary>
		/// A .NET stream reading what the input stream holds from its position
		/// </summary>
		public static Stream AsStreamForRead(this IInputStream inputStream)
		{
			// Copies all remaining bytes into memory at once. The Windows Runtime adapter instead
			// reads from the input stream as the returned .NET stream is read.
			return new MemoryStream(((StreamAt)inputStream).ReadToEnd(), false);
		}
	}
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
	public static class WindowsRuntimeBufferExtensions
	{
		public static Stream AsStream(this IBuffer buffer)
		{
			return new MemoryStream(((ByteBuffer)buffer).Bytes, false);
		}

		public static IBuffer GetWindowsRuntimeBuffer(this MemoryStream stream)
		{
			return new ByteBuffer(stream.ToArray());
		}

		public static IBuffer GetWindowsRuntimeBuffer(this MemoryStream stream, int position, int length)
		{
			return new ByteBuffer(stream.ToArray().AsSpan(position, length).ToArray());
		}
	}
}
