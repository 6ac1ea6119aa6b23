/*
 * Starts the app's launcher in a child `dotnet` process and points it at its own data folder
 * through `QUABETRO_DATA`, which the preferences stub reads. Standard output and standard error
 * are collected into one shared buffer by event handlers that run on other threads, so every read
 * of that buffer takes a lock. `WaitFor` keeps a mark in the buffer so each wait only searches
 * text printed after the previous match. `Send` types a line, and `Answer` waits for a prompt
 * before typing. `Dispose` kills the whole process tree. The launcher must already be built in
 * Debug under the folder that holds `quabeTro.sln`.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

namespace quabeTro.Tests
{
    /// <summary>
    /// Runs the app as Android would (stubs/Launcher starting the head's main activity) in a child
    /// process, with its own device folder, typing lines and reading what the text screen prints.
    /// </summary>
    public sealed class AppRun : IDisposable
    {
        /// <summary>
        /// Computed once, when the type is first used. It throws, and so fails every test, if no
        /// folder above the test binaries holds `quabeTro.sln`.
        /// </summary>
        public static readonly string Root = FindRoot();
        private readonly Process _process;
        private readonly StringBuilder _output = new StringBuilder();
        /// <summary>
        /// Index into `_output` where the next `WaitFor` starts searching. It only moves forward.
        /// </summary>
        private int _mark;
        public string DataDir { get; }

        public AppRun(string dataDir = null)
        {
            // Passing the folder of an earlier run starts the same phone again, with the
            // preferences it left behind.
            DataDir = dataDir ?? NewDevice();
            var info = new ProcessStartInfo("dotnet", Path.Combine(Root, "stubs/Launcher/bin/Debug/net10.0/Launcher.dll"))
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };
            info.Environment["QUABETRO_DATA"] = DataDir;
            _process = Process.Start(info);
            // These handlers run on other threads, hence the lock. When a stream closes, `e.Data`
            // is null and only adds an empty line.
            _process.OutputDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            _process.ErrorDataReceived += (s, e) => { lock (_output) _output.AppendLine(e.Data); };
            // Reading starts only after both handlers are attached, so no early line is lost.
            _process.BeginOutputReadLine();
            _process.BeginErrorReadLine();
        }

        /// <summary>A fresh phone: an empty folder for its preferences and device id.</summary>
        public static string NewDevice()
        {
            string dir = Path.Combine(Path.GetTempPath(), "quabeTro-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public string Output { get { lock (_output) return _output.ToString(); } }

        /// <summary>Waits until the output printed since the last wait holds the text.</summary>
        public string WaitFor(string text, int seconds = 60)
        {
            var limite = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < limite)
            {
                lock (_output)
                {
                    // Example: with `_mark` at 10 and 30 characters buffered, characters 10 to 29
                    // are searched. If "abc" is found at offset 5, the mark becomes 18. The text
                    // after the match stays searchable, but the returned text includes it.
                    string novo = _output.ToString(_mark, _output.Length - _mark);
                    int i = novo.IndexOf(text, StringComparison.Ordinal);
                    if (i >= 0)
                    {
                        _mark += i + text.Length;
                        return novo;
                    }
                }
                // A finished process can print nothing more, so the wait ends early and falls
                // through to the exception.
                if (_process.HasExited) break;
                Thread.Sleep(50);
            }
            throw new Exception($"'{text}' not shown. Output:\n{Output}");
        }

        public void Send(string line)
        {
            _process.StandardInput.WriteLine(line);
            _process.StandardInput.Flush();
        }

        /// <summary>Waits for the text, then types the line.</summary>
        public void Answer(string text, string line)
        {
            WaitFor(text);
            Send(line);
        }

        /// <summary>
        /// Returns false on timeout and leaves the process running. `Dispose` still kills it.
        /// </summary>
        public bool WaitForExit(int seconds = 30) => _process.WaitForExit(seconds * 1000);

        public void Dispose()
        {
            // `Kill(true)` also ends child processes. The catch covers a process that exits
            // between the check and the kill.
            try { if (!_process.HasExited) _process.Kill(true); } catch (InvalidOperationException) { }
            _process.Dispose();
        }

        private static string FindRoot()
        {
            var dir = new DirectoryInfo(AppContext.BaseDirectory);
            // Walks up from the test binaries' folder until it reaches the root folder.
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "quabeTro.sln")))
                dir = dir.Parent;
            return dir?.FullName ?? throw new Exception("quabeTro.sln not found");
        }
    }
}
