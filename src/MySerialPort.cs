using System;
using System.IO.Ports;
using System.Threading;


/// <summary>
/// The synthesizer's serial line: one command a line; each reply echoes the command and ends with
/// the prompt line "-->". While the port is closed nothing is written and replies are "".
/// </summary>
class MySerialPort: SerialPort
{
   const int	replyTimeout = 1000;	// ms to wait for more of a reply.

   public void WritePort(string command){
      if (IsOpen) WriteLine(command);
   }

   /// <summary>
   /// Spins until the reply ends with the prompt, or until replyTimeout passes with nothing more
   /// received, and returns what came.
   /// </summary>
   public string commInput(){
      if (!IsOpen) return "";
      string reply = "";
      DateTime end = DateTime.Now.AddMilliseconds(replyTimeout);
      while (!reply.TrimEnd().EndsWith("-->") && DateTime.Now < end) {
	 Thread.Sleep(2);
	 // Mono's ReadExisting waits for data when none is there.
	 if (BytesToRead == 0) continue;
	 reply += ReadExisting();
	 end = DateTime.Now.AddMilliseconds(replyTimeout);
      }
      return reply;
   }
}
