/*
 * Turns user changes to the RF level, output enable and power button into single device commands,
 * and shows the values the device reports. Each handler sends nothing while
 * mainProgram.suppressEvents is set. mainProgram.start sets that flag while initializeRegisters
 * copies the Requested values read from the device, so those values are shown without being sent
 * back. After each sent command, sendCommand calls MainForm.displayActuals, which calls
 * displayActuals here to redraw the reported texts from regReader.
 */
using System;
using System.Globalization;
using System.Windows.Forms;


/// <summary>
/// RF output level, output enable and power, laid out as CW_Panel.
/// </summary>
class PowerPanel: MyPanel
{
   public NumberBox	RfLevelBox;
   public MyLabel	RfLevelActual;
   public MyCheckBox	RfEnable;
   public MyLabel	RfEnableActual;
   public MyCheckBox	powerBtn;
   public MyLabel	powerOnActual;

   public PowerPanel(): base("Power Panel") {
      SuspendLayout();
      RfLevelBox = numberRow("RF Level", "PWR", RegReader.RfLevelMin, RegReader.RfLevelMax,
			     RegReader.RfLevelDefault, "dBm", out RfLevelActual);
      RfLevelBox.DecimalPlaces = 2;
      // One click of the spin arrows moves the level by RegReader.RfLevelStep rather than by the
      // NumberBox default.
      RfLevelBox.Increment = RegReader.RfLevelStep;
      RfLevelBox.ValueChanged += NumberBox_ValueChanged;

      // The buttons send 1 when pressed, 0 when released: "OEN 1", "PDN 0".
      RfEnable = buttonRow("RF Output", "OEN", out RfEnableActual);
      // Setting Value through initializeRegisters also raises CheckedChanged, so this handler
      // relies on the suppressEvents check to stay quiet then.
      RfEnable.CheckedChanged += button_CheckedChanged;
      powerBtn = buttonRow("Power", "PDN", out powerOnActual);
      powerBtn.CheckedChanged += button_CheckedChanged;
      ResumeLayout();
   }

   private void NumberBox_ValueChanged(object sender, System.EventArgs e)
   {
      if (mainProgram.suppressEvents) return;
      // The invariant culture keeps a decimal point whatever the user's culture, so -3.5 goes out
      // as "PWR -3.5".
      mainProgram.sendCommand(String.Format(CultureInfo.InvariantCulture, "PWR {0}", RfLevelBox.Value), RfLevelBox.Name);
   }

   private void button_CheckedChanged(object sender, System.EventArgs e)
   {
      MyCheckBox cell = (MyCheckBox)sender;
      if (mainProgram.suppressEvents) return;
      mainProgram.sendCommand(String.Format("{0} {1}", cell.Name, cell.Value), cell.Name);
   }

   /// <summary>
   /// Applies the Requested values in order; the first rejected value stops the rest.
   /// </summary>
   public void initializeRegisters(){
      // s holds the command word of the control being set, so the warning names the one that
      // threw. For example, a level Requested outside Minimum..Maximum throws before RfEnable and
      // powerBtn are touched.
      string s = null;
      try {
	 s = RfLevelBox.Name;	RfLevelBox.Value	= RfLevelBox.Requested;
	 s = RfEnable.Name;	RfEnable.Value		= RfEnable.Requested;
	 s = powerBtn.Name;	powerBtn.Value		= powerBtn.Requested;
      }
      catch {
	 MessageBox.Show("Invalid Value for " + s, "Warning");
      }
   }

   public void displayActuals(){
      RfLevelActual.Text = regReader.RfLevelText;
      RfEnableActual.Text = regReader.RFenabledText;
      powerOnActual.Text = regReader.powerOnText;
   }
}
