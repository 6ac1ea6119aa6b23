// Stand-in for Android (Mono.Android): the stream of the paired printer's Bluetooth socket.
using System;
using System.Collections.Generic;
using System.IO;
using Xamarin.Forms;

namespace Android.Bluetooth
{
    /// <summary>
    /// Appends every byte written to $QUABETRO_DATA/printer-bt.bin and sends each printed line,
    /// as readable text, to the text screen: MessagingCenter "Stub.Print", "[printer] " + line.
    /// </summary>
    sealed class PrinterStream : Stream
    {
        static readonly object FileLock = new object();

        readonly object _sender;
        readonly EscPosText _text = new EscPosText();

        internal PrinterStream(object sender) { _sender = sender; }

        internal bool Closed { get; private set; }

        internal static string FilePath
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("QUABETRO_DATA");
                if (string.IsNullOrEmpty(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".quabeTro");
                Directory.CreateDirectory(dir);
                return Path.Combine(dir, "printer-bt.bin");
            }
        }

        public override void Write(byte[] buffer, int offset, int count)
        {
            if (Closed)
                throw new IOException("Broken pipe");
            lock (FileLock)
            {
                using (var file = new FileStream(FilePath, FileMode.Append, FileAccess.Write))
                    file.Write(buffer, offset, count);
            }
            Show(_text.Feed(buffer, offset, count));
        }

        public override void Flush() { }

        /// <summary>
        /// Closing prints the unfinished line only once. After that, Write throws IOException, as
        /// writing to a closed Bluetooth socket also does on Android.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!Closed)
            {
                Closed = true;
                Show(_text.Finish());
            }
            base.Dispose(disposing);
        }

        void Show(IEnumerable<string> lines)
        {
            foreach (var line in lines)
                MessagingCenter.Send<object, string>(_sender, "Stub.Print", "[printer] " + line);
        }

        public override bool CanRead => false;
        public override bool CanSeek => false;
        public override bool CanWrite => !Closed;
        public override long Length => throw new NotSupportedException();
        public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
        public override void SetLength(long value) => throw new NotSupportedException();
    }
}
