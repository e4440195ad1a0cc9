using System;
using System.IO.Ports;
using System.Windows.Forms;


/// <summary>
/// The start, and what every panel shares: the data model, the main window, the serial port, and
/// the flags that hold off sending (suppressEvents), polling (suppressTimer) and DALL reads.
/// </summary>
static class mainProgram
{
   public static RegReader	regReader;
   public static MainForm	mainForm;
   public static MySerialPort	sp;
   public static bool	suppressEvents = false;
   public static bool	suppressTimer = false;
   public static bool	suppressDall = false;
   static string	status = "";

   /// <summary>
   /// The text of the main window's status line.
   /// </summary>
   public static string Status {
      get {return status;}
      set {
	 status = value;
	 if (mainForm != null) mainForm.statusLine.Text = value;
      }
   }

   [STAThread]
   static void Main() {
      Application.EnableVisualStyles();
      start(SerialPort.GetPortNames());
      Application.Run(mainForm);
   }

   /// <summary>
   /// All that Main does before the message loop. ports are the serial ports to choose from: one
   /// is opened, from several the user picks one. With none, a cancelled choice, a port that won't
   /// open or no answer to the register read, commands show in the status line (debug mode).
   /// </summary>
   public static void start(string[] ports) {
      // CW_Panel takes regReader in its constructor, so it is made before the form.
      regReader = new RegReader();
      sp = new MySerialPort();
      int portIndex = 0;
      if (ports.Length > 1) {
	 SerialNoDialog dialog = new SerialNoDialog(ports);
	 if (dialog.ShowDialog() == DialogResult.OK) portIndex = dialog.PortIndex;
	 else portIndex = -1;
      }
      if (ports.Length > 0 && portIndex >= 0) {
	 sp.PortName = ports[portIndex];
	 try {
	    sp.Open();
	 }
	 catch (Exception e) {
	    reportError(sp.PortName + ": " + e.Message);
	 }
      }
      mainForm = new MainForm();
      if (!sp.IsOpen) return;

      regReader.DallQuery();
      if (!regReader.firstUpdate) {	// Nothing answered: no synthesizer on this port.
	 sp.Close();
	 return;
      }
      regReader.ListQuery();
      // Shows what was read without sending it back.
      suppressEvents = true;
      mainForm.CW_panel.initializeRegisters();
      mainForm.sweepPanel.initializeRegisters();
      mainForm.powerPanel.initializeRegisters();
      mainForm.refPanel.initializeRegisters();
      mainForm.modePanel.initializeRegisters();
      mainForm.listPanel.initializeRegisters();
      suppressEvents = false;
      mainForm.displayActuals();
   }

   /// <summary>
   /// Sends command and reads the value back with the query word name (a box's Name), then redraws
   /// the actual values. In debug mode the command is shown in the status line instead.
   /// </summary>
   public static void sendCommand(string command, string name) {
      if (!sp.IsOpen) {
	 Status = command;
      }
      else {
	 sp.WritePort(command);
	 sp.commInput();
	 regReader.Query(name);
      }
      mainForm.displayActuals();
   }

   /// <summary>
   /// Shows message in the status line and writes it to standard error.
   /// </summary>
   public static void reportError(string message) {
      Status = message;
      Console.Error.WriteLine(message);
   }
}
