/*
 * Runs one text through every Converter round trip and prints each result. The text comes from the
 * first argument, or a default if there is none. The round trips are: ValueSet to string, string
 * through IBuffer and IRandomAccessStream, bytes through Stream and IRandomAccessStream, and a
 * temporary file read back as a FileInputStream. It then prints DateTimeHelper's dates and waits
 * for a FailsafeTimer to fire.
 */
using System;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using Windows.Foundation.Collections;
using Windows.Storage.Streams;

namespace IXVEVO.UtilsLib.Example
{
	public class Program
	{
		public static async Task Main(string[] args)
		{
			string text = args.Length > 0 ? args[0] : "こんにちは, UtilsLib";

			var valueSet = new ValueSet { { "text", text }, { "length", text.Length } };
			Console.WriteLine("ValueSet: " + Converter.ValueSetToString(valueSet));

			var randomStream = await Converter.BufferToRandomAccessStream(Converter.StringToBuffer(text));
			Console.WriteLine("IBuffer, IRandomAccessStream: " + Converter.BufferToString(Converter.RandomAccessStreamToBuffer(randomStream)));

			randomStream = await Converter.StreamToRandomAccessStream(Converter.BytesToStream(Encoding.UTF8.GetBytes(text)));
			byte[] bytes = Converter.StreamToBytes(Converter.RandomAccessStreamToStream(randomStream));
			Console.WriteLine("Stream, IRandomAccessStream, byte[]: " + Encoding.UTF8.GetString(bytes));

			string path = Path.GetTempFileName();
			File.WriteAllText(path, text);
			using (var fileStream = new FileRandomAccessStream(path))
			{
				var reader = new StreamReader(Converter.RandomAccessStreamToFileInputStream(fileStream).AsStreamForRead());
				Console.WriteLine("FileInputStream: " + reader.ReadToEnd());
			}
			File.Delete(path);

			long timeStamp = DateTimeHelper.GetUnitTimeStamp();
			Console.WriteLine("File name date: " + DateTimeHelper.GetFileNameDateTime());
			Console.WriteLine("Unix time stamp: " + timeStamp + " = " + DateTimeHelper.UnixTimeStampToDateTime(timeStamp));

			var timedOut = new TaskCompletionSource();
			var timer = new FailsafeTimer();
			// TrySetResult is used rather than SetResult, so a second raise of the event would not
			// throw on the already completed source.
			timer.FailsafeTimeout += () => timedOut.TrySetResult();
			timer.Start(300);
			await timedOut.Task;
			Console.WriteLine("timeout");
		}
	}
}
