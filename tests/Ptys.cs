using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;

// Test helper: the serial stand-ins of stubs/ptys.sh (socat pty pairs NAME and NAME.peer) in the
// current folder, which is the program's folder bin/ while the tests run.
sealed class Ptys : IDisposable
{
	readonly List<int> pids = new List<int>();
	readonly string[] names;

	public Ptys(params string[] names)
	{
		this.names = names;
		var start = new ProcessStartInfo("sh", "../stubs/ptys.sh " + string.Join(" ", names)) { UseShellExecute = false, RedirectStandardOutput = true };
		using (Process script = Process.Start(start))
		{
			string line;
			while ((line = script.StandardOutput.ReadLine()) != null) pids.Add(int.Parse(line));
		}
	}

	/// <summary>The far end of a port, as the device or person on it sees it.</summary>
	public static SerialPort Peer(string name)
	{
		var port = new SerialPort(name + ".peer") { ReadTimeout = 2000 };
		port.Open();
		return port;
	}

	/// <summary>Whether the condition holds within the time, asked every 20 ms.</summary>
	public static bool Within(int ms, Func<bool> done)
	{
		for (var clock = Stopwatch.StartNew(); clock.ElapsedMilliseconds < ms; Thread.Sleep(20))
			if (done()) return true;
		return done();
	}

	public static byte[] Read(SerialPort port, int count)
	{
		byte[] buf = new byte[count];
		for (int n = 0; n < count;) n += port.Read(buf, n, count - n);
		return buf;
	}

	/// <summary>Leaves the ports to a watcher that ends them when this process ends, however it ends.</summary>
	public void EndWithProcess()
	{
		string watch = string.Format("while kill -0 {0} 2>/dev/null; do sleep 1; done; kill {1}", Process.GetCurrentProcess().Id, string.Join(" ", pids));
		Process.Start(new ProcessStartInfo("sh", "-c \"" + watch + "\"") { UseShellExecute = false });
	}

	public void Dispose()
	{
		foreach (int pid in pids) try { Process.GetProcessById(pid).Kill(); } catch (ArgumentException) { }
		// Killed, socat leaves its links: each opens its pty until socat has ended, and then
		// whatever new pty takes that number.
		Within(5000, () => !Array.Exists(names, File.Exists));
		foreach (string name in names)
		{
			File.Delete(name);
			File.Delete(name + ".peer");
		}
	}
}
