/*
 * Round-trip tests for Converter, run against the stub stream types. Each test converts the same
 * text, or its UTF-8 bytes, to one type and back again, then compares the result with the start.
 * Further tests check that the file stream conversions give null for an in-memory stream, and that
 * StreamToBytes copes with short reads and unseekable streams.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Windows.Foundation.Collections;
using Windows.Storage.Streams;
using Xunit;

namespace IXVEVO.UtilsLib.Tests
{
	public class ConverterTests
	{
		/// <summary>
		/// Mixing multi-byte characters with ASCII makes the UTF-8 byte count, and so the buffer
		/// Length, differ from the character count.
		/// </summary>
		private const string Text = "こんにちは, UtilsLib";

		private static readonly byte[] Bytes = Encoding.UTF8.GetBytes(Text);

		/// <summary>
		/// Reports CanSeek as false even though a MemoryStream could seek, so the test exercises
		/// StreamToBytes on a stream that says it cannot seek.
		/// </summary>
		private class UnseekableStream : MemoryStream
		{
			public UnseekableStream(byte[] bytes) : base(bytes)
			{
			}

			public override bool CanSeek => false;
		}

		/// <summary>
		/// Hands back at most 3 bytes per Read call, so the test passes only if StreamToBytes keeps
		/// reading until the data runs out.
		/// </summary>
		private class ShortReadStream : MemoryStream
		{
			public override int Read(byte[] buffer, int offset, int count) => base.Read(buffer, offset, System.Math.Min(count, 3));

			public override int Read(System.Span<byte> buffer) => base.Read(buffer.Slice(0, System.Math.Min(buffer.Length, 3)));
		}

		[Fact]
		public void ValueSetToString()
		{
			Assert.Equal("{[k:v], [k2:2]}", Converter.ValueSetToString(new ValueSet { { "k", "v" }, { "k2", 2 } }));
			Assert.Equal("{}", Converter.ValueSetToString(new ValueSet()));
		}

		[Fact]
		public void StringAndBuffer()
		{
			IBuffer buffer = Converter.StringToBuffer(Text);
			Assert.Equal((uint)Bytes.Length, buffer.Length);
			Assert.Equal(Text, Converter.BufferToString(buffer));
		}

		[Fact]
		public void BytesAndBuffer()
		{
			Assert.Equal(Bytes, Converter.BufferToBytes(Converter.BytesToBuffer(Bytes)));
		}

		[Fact]
		public async Task BufferAndRandomAccessStream()
		{
			var randomStream = await Converter.BufferToRandomAccessStream(Converter.BytesToBuffer(Bytes));
			Assert.Equal(Bytes, Converter.BufferToBytes(Converter.RandomAccessStreamToBuffer(randomStream)));
		}

		[Fact]
		public async Task StreamAndRandomAccessStream()
		{
			var randomStream = await Converter.StreamToRandomAccessStream(Converter.BytesToStream(Bytes));
			Assert.Equal(Bytes, Converter.StreamToBytes(Converter.RandomAccessStreamToStream(randomStream)));
		}

		[Fact]
		public void BufferAndStream()
		{
			var stream = Converter.BufferToStream(Converter.BytesToBuffer(Bytes));
			Assert.Equal(Bytes, Converter.BufferToBytes(Converter.StreamToBuffer(stream)));
		}

		[Fact]
		public void FileStreamsOnlyForFile()
		{
			string path = Path.GetTempFileName();
			using (var fileStream = new FileRandomAccessStream(path))
			{
				Assert.NotNull(Converter.RandomAccessStreamToFileInputStream(fileStream));
				Assert.NotNull(Converter.RandomAccessStreamToFileOutputStream(fileStream));
			}
			File.Delete(path);
			using (var memoryStream = new InMemoryRandomAccessStream())
			{
				// An in-memory stream has no file behind it, so both conversions are expected to
				// give null rather than throw.
				Assert.Null(Converter.RandomAccessStreamToFileInputStream(memoryStream));
				Assert.Null(Converter.RandomAccessStreamToFileOutputStream(memoryStream));
			}
		}

		[Fact]
		public void StreamToBytesOnSeekableStreamReadsAllFromStart()
		{
			var stream = new ShortReadStream();
			// Write leaves Position at the end, so the expected result needs StreamToBytes to read
			// from position 0 rather than from the current position.
			stream.Write(Bytes, 0, Bytes.Length);
			Assert.Equal(Bytes, Converter.StreamToBytes(stream));
		}

		[Theory]
		[InlineData(0x8000)]
		[InlineData(0x10001)]
		public void StreamToBytesOnUnseekableStream(int length)
		{
			// Byte values cycle through 0 to 250, so the data does not repeat at 256-byte
			// intervals. The lengths are 32768 and 65537 bytes: one a power of two, the other one
			// byte past a power of two.
			byte[] bytes = Enumerable.Range(0, length).Select(i => (byte)(i % 251)).ToArray();
			Assert.Equal(bytes, Converter.StreamToBytes(new UnseekableStream(bytes)));
		}
	}
}
