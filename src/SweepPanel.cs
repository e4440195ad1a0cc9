/*
 * Builds the sweep controls in MyPanel's row layout and turns each user change into one device
 * command. The number boxes share a handler that chooses the unit by the box's Name, the trigger
 * combo uses MyPanel's combo handler, and the sweep button has its own RUN/HALT handler. Every
 * handler sends nothing while mainProgram.suppressEvents is set, which is how start lets
 * initializeRegisters show the Requested values read from the device. displayActuals then redraws
 * regReader's reported texts.
 */
using System;
using System.Globalization;
using System.Windows.Forms;


/// <summary>
/// Sweep settings, laid out as CW_Panel: caption, input control and the value the device reports.
/// </summary>
class SweepPanel: MyPanel
{
   public MyLabel	nameLabel;
   public NumberBox	sweepStartBox;
   public MyLabel	sweepStartActual;
   public NumberBox	sweepStopBox;
   public MyLabel	sweepStopActual;
   public NumberBox	sweepStepBox;
   public MyLabel	sweepStepActual;
   public NumberBox	sweepRateBox;
   public MyLabel	sweepRateActual;
   public NumberBox	sweepRetraceBox;
   public MyLabel	sweepRetraceActual;
   public MyComboBox	triggerModeBox;
   public MyLabel	triggerModeActual;
   public MyCheckBox	startSweepBtn;
   public MyLabel	sweepRunningActual;

   public SweepPanel(): base("Sweep Panel") {
      SuspendLayout();
      // MainForm.regReader_NameChange rewrites this label whenever regReader reports a new source
      // name.
      nameLabel = titleRow(regReader.sourceName);

      // Each box's Name is both the switch key in NumberBox_ValueChanged and the command word.
      sweepStartBox = numberRow("Start Frequency", "START", RegReader.sweepStartMin,
	 RegReader.sweepStopMax, RegReader.sweepStartDefault, "MHz", out sweepStartActual);
      sweepStopBox = numberRow("Stop Frequency", "STOP", RegReader.sweepStartMin,
	 RegReader.sweepStopMax, RegReader.sweepStopDefault, "MHz", out sweepStopActual);
      sweepStepBox = numberRow("Step Frequency", "STEP", RegReader.sweepStepMin,
	 RegReader.sweepStepMax, RegReader.sweepStepDefault, "MHz", out sweepStepActual);
      // The step gets five decimal places, one more than the four a NumberBox shows for MHz by
      // default.
      sweepStepBox.DecimalPlaces = 5;
      sweepRateBox = numberRow("Sweep Rate", "RATE", RegReader.sweepRateMin,
	 RegReader.sweepRateMax, RegReader.sweepRateDefault, "ms/pt", out sweepRateActual);
      // Rate and retrace are in milliseconds, shown to three places.
      sweepRateBox.DecimalPlaces = 3;
      sweepRetraceBox = numberRow("Retrace Time", "RTIME", RegReader.sweepRetraceMin,
	 RegReader.sweepRetraceMax, RegReader.sweepRetraceDefault, "ms", out sweepRetraceActual);
      sweepRetraceBox.DecimalPlaces = 3;
      foreach (NumberBox box in new NumberBox[] {
	    sweepStartBox, sweepStopBox, sweepStepBox, sweepRateBox, sweepRetraceBox })
	 box.ValueChanged += NumberBox_ValueChanged;

      // The trigger mode is sent and read back by name.
      triggerModeBox = comboRow("Trigger Mode", "TMODE", RegReader.TmodeList, out triggerModeActual);
      // With UseText set, MyPanel's combo handler sends the item text rather than its index, so
      // index 1 goes out as "TMODE MANUAL".
      triggerModeBox.UseText = true;

      startSweepBtn = buttonRow("Sweep", "RUN", out sweepRunningActual);
      // The button has its own handler because it sends a bare word, not "Name Value" as
      // PowerPanel's buttons do.
      startSweepBtn.CheckedChanged += startSweepBtn_CheckedChanged;
      ResumeLayout();
   }

   private void NumberBox_ValueChanged(object sender, System.EventArgs e)
   {
      NumberBox cell = (NumberBox)sender;
      // Frequencies go in MHz ("START 2100 M"); rate and retrace are in ms with no unit.
      string s = String.Format(CultureInfo.InvariantCulture, "{0} {1} M", cell.Name, cell.Value);

      // Only RATE and RTIME replace the MHz form. For example, a rate of 2.5 becomes "RATE 2.5",
      // while a start of 2200 stays "START 2200 M". The default case reports the name and returns
      // before the suppressEvents check, so an unknown box is reported even while events are
      // suppressed.
      switch(cell.Name) {
	 case "START":
	 case "STOP":
	 case "STEP":
	    break;
	 case "RATE":
	 case "RTIME":
	    s = String.Format(CultureInfo.InvariantCulture, "{0} {1}", cell.Name, cell.Value);
	    break;
	 default:
	    mainProgram.reportError(String.Format(
	       "Sweep Panel: {0}: Unknown NumberBox", cell.Name));
	    return;
      }
      if (mainProgram.suppressEvents) {
	 return;
      }
      mainProgram.sendCommand(s, cell.Name);
   }

   private void startSweepBtn_CheckedChanged(object sender, System.EventArgs e)
   {
      if (mainProgram.suppressEvents) return;
      // RUN and HALT take no value; sent again as the query, each answers with the sweep state.
      string s = startSweepBtn.Checked ? "RUN" : "HALT";
      // The sent word doubles as the query name handed to sendCommand, so the state is read back
      // with the same word.
      mainProgram.sendCommand(s, s);
   }

   /// <summary>
   /// Applies the Requested values in the order of the rows. Setting a Value outside
   /// Minimum..Maximum, or a SelectedIndex outside the item list, throws. The catch then names the
   /// control in s, and the later controls keep their values.
   /// </summary>
   public void initializeRegisters(){
      string s = null;
      try {
	 s = sweepStartBox.Name;	sweepStartBox.Value	= sweepStartBox.Requested;
	 s = sweepStopBox.Name;	sweepStopBox.Value	= sweepStopBox.Requested;
	 s = sweepStepBox.Name;	sweepStepBox.Value	= sweepStepBox.Requested;
	 s = sweepRateBox.Name;	sweepRateBox.Value	= sweepRateBox.Requested;
	 s = sweepRetraceBox.Name;	sweepRetraceBox.Value	= sweepRetraceBox.Requested;
	 s = triggerModeBox.Name;	triggerModeBox.SelectedIndex	= triggerModeBox.Requested;
	 s = startSweepBtn.Name;	startSweepBtn.Value	= startSweepBtn.Requested;
      }
      catch {
	 MessageBox.Show("Invalid Value for " + s, "Warning");
      }
   }

   /// <summary>
   /// Only copies regReader's texts; nothing is queried here, so the labels show whatever the last
   /// read or parse left.
   /// </summary>
   public void displayActuals(){
      sweepStartActual.Text = regReader.sweepStartText;
      sweepStopActual.Text = regReader.sweepStopText;
      sweepStepActual.Text = regReader.sweepStepText;
      sweepRateActual.Text = regReader.sweepRateText;
      sweepRetraceActual.Text = regReader.sweepRetraceText;
      triggerModeActual.Text = regReader.triggerModeText;
      sweepRunningActual.Text = regReader.sweepRunningText;
   }
}
