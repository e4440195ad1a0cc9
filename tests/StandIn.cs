using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as Main does, in debug mode or against the device stand-in of stubs/,
/// joined by socat to a pseudo-terminal (the test run needs stubs/ptyshim.so in LD_PRELOAD).
/// </summary>
class StandIn: IDisposable
{
   Process socat;
   public string Port = "/tmp/synth-test-" + Guid.NewGuid().ToString("N");

   public static void startDebug() {
      mainProgram.Status = "";
      mainProgram.start(new string[0]);
   }

   /// <summary>
   /// device is the program socat runs behind the port; by default the stand-in.
   /// </summary>
   public StandIn(string device = null) {
      string root = AppDomain.CurrentDomain.BaseDirectory;
      while (!File.Exists(Path.Combine(root, "stubs/synth_standin.py")))
	 root = Path.GetDirectoryName(root.TrimEnd('/'));
      socat = Process.Start(new ProcessStartInfo("socat", String.Format(
	 "PTY,link={0},raw,echo=0 EXEC:\"{1}\"", Port,
	 device ?? "python3 " + root + "/stubs/synth_standin.py")) { UseShellExecute = false });
      for (int i = 0; i < 100 && !File.Exists(Port); i++) Thread.Sleep(50);
      mainProgram.Status = "";
      mainProgram.start(new string[] { Port });
   }

   /// <summary>
   /// Pumps messages, so that timers run, until done holds or three seconds pass.
   /// </summary>
   public static bool waitFor(Func<bool> done) {
      DateTime end = DateTime.Now.AddSeconds(3);
      while (!done() && DateTime.Now < end) {
	 Application.DoEvents();
	 Thread.Sleep(20);
      }
      return done();
   }

   public void Dispose() {
      mainProgram.sp.Close();
      socat.Kill();
      socat.WaitForExit();
   }
}
