/*
 * Builds the main CW panel as a three-column table of caption, editable control and readout, and
 * turns user edits into text commands sent through mainProgram.sendCommand. Number boxes share
 * NumberBox_ValueChanged, which sends "<Name> <value> M" built from the control's Name unless a
 * case overrides it. The name box sends "Name <text>" when the user leaves it after an edit, and
 * the spur combo box sends "SDN <option>". While mainProgram.suppressEvents is set, every handler
 * returns before sending, so other code can fill the controls silently. initializeRegisters loads
 * Requested values into the controls, and displayActuals copies readback text from the shared
 * RegReader into the readouts.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing;


class CW_Panel: TableLayoutPanel
{
   public MyTextBox	 nameBox;
   public NumberBox	freqBox;
   public MyLabel	freqActual;
   public NumberBox	freqStepBox;
   public MyLabel	freqStepActual;
   public NumberBox	offsetBox;
   public MyLabel	offsetActual;
   public MyComboBox	spurModeBox;
   public MyLabel	spurModeActual;
   public NumberBox	AmModulationBox;
   public MyLabel	AmModulationActual;
   public NumberBox	AmFreqBox;
   public MyLabel	AmFreqActual;

   /// <summary>
   /// Read once from mainProgram.regReader in the constructor, so that object must exist before
   /// this panel is built.
   /// </summary>
   RegReader regReader;

   /// <summary>
   /// Counts the rows built; the constructor only increments it and never uses it to place
   /// controls.
   /// </summary>
   public int rowCount;

   public CW_Panel() {
      nameBox = null;
      freqBox = null;
      freqActual = null;
      freqStepBox = null;
      freqStepActual = null;
      offsetBox = null;
      offsetActual = null;
      spurModeBox = null;
      spurModeActual = null;
      AmModulationBox = null;
      AmModulationActual = null;
      AmFreqBox = null;
      AmFreqActual = null;

      regReader = mainProgram.regReader;

      rowCount = 0;
      // Each row holds three cells: caption, input control and readout label.
      ColumnCount = 3;
      Dock = DockStyle.Fill;
      AutoSize = true;
      AutoSizeMode = AutoSizeMode.GrowAndShrink;
      BorderStyle = BorderStyle.FixedSingle;
      Padding = Margin = new Padding(Font.Height);

      // Paired with ResumeLayout at the end of the constructor, so the table lays out once after
      // all controls are added.
      SuspendLayout();

      // ***** HEADER ROWS *****
      Label label = new Label();
      Controls.Add(label);
      label.Text = "Main (CW) Panel";
      label.AutoSize = true;
      label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
      label.TextAlign = ContentAlignment.MiddleCenter;
      label.BackColor = MainForm.labelColor;
      label.ForeColor = Color.White;
      label.Padding = new Padding(0, 3, 0, 3);
      label.Margin = new Padding(0, 0, 10, Font.Height);

      // Builds the header row from MainForm.columnTitle; a title starting with "Source" becomes
      // the editable name box and every other title becomes a label.
      foreach (string contents in MainForm.columnTitle) {
	 if (contents.StartsWith("Source")) { // Always first col.
	    nameBox = new MyTextBox();
	    Controls.Add(nameBox);
	    // The title text is set before TextChanged is attached, so it does not mark the box as
	    // changed.
	    nameBox.Text = contents; 
	    nameBox.Name = "Name";
	    nameBox.WriteRegisters = false;
	    nameBox.AutoSize = true;
	    nameBox.BackColor = MainForm.labelColor;
	    nameBox.ForeColor = Color.White;
	    nameBox.Margin = new Padding(0, 0, 0, Font.Height);
	    nameBox.TextChanged += textBox_TextChanged;
	    nameBox.Leave += textBox_Leave;
	 }
	 else {
	    label = new Label();
	    Controls.Add(label);
	    label.Text = contents;
	    label.AutoSize = true;
	    // Empty titles keep the default colours and show as blank spacer cells.
	    if (contents != "") {
	       label.BackColor = MainForm.labelColor;
	       label.ForeColor = Color.White;
	    }
	    label.Anchor = AnchorStyles.Left | AnchorStyles.Right;
	    label.Padding = new Padding(0, 3, 0, 3);
	    label.Margin = new Padding(0, 0, 0, Font.Height);
	 }
      }

      // ***** ROW #1 *****
      rowCount++;

      // ***** ROW #2 *****
      rowCount++;
      
      // ***** ROW #3 *****
      rowCount++;

      // ***** freqBox *****
      label = new MyLabel("Frequency", this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
      freqBox = new NumberBox();
      Controls.Add(freqBox);
      freqBox.Name = "Freq";
      // This starting increment is replaced by the step value whenever the FSTEP box changes.
      freqBox.Increment = .0001M;
      freqBox.Minimum = .0001M;
      freqBox.Maximum = RegReader.FreqMax;
      freqBox.Value = RegReader.freqDefault;
      freqBox.ValueChanged += NumberBox_ValueChanged;
      freqActual = new MyLabel("MHz", this);

      // ***** freqStepBox *****
      rowCount++;
      label = new MyLabel("Step Frequency", this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
      freqStepBox = new NumberBox();
      Controls.Add(freqStepBox);
      freqStepBox.Name = "FSTEP";
      freqStepBox.Minimum = .00001M;
      freqStepBox.Maximum = 1000.0000M;
      freqStepBox.Value =   .0001M;
      freqStepBox.AutoSize = false;
      freqStepBox.ValueChanged += NumberBox_ValueChanged;
      freqStepActual = new MyLabel("MHz", this);

      // ***** offsetBox *****
      rowCount++;
      label = new MyLabel("Offset Freq", this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
      offsetBox = new NumberBox();
      Controls.Add(offsetBox);
      offsetBox.Name = "OFFSET";
      offsetBox.Increment = .0001M;
      offsetBox.Minimum = RegReader.OffsetMin;
      offsetBox.Maximum = RegReader.OffsetMax;
      offsetBox.Value = RegReader.OffsetDefault;
      offsetBox.ValueChanged += NumberBox_ValueChanged;
      offsetActual = new MyLabel("MHz", this);

      // ***** spurModeBox *****
      rowCount++;
      label = new MyLabel("Spur Mode", this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
      spurModeBox = new MyComboBox();
      Controls.Add(spurModeBox);
      spurModeBox.Name = "SDN";
      foreach (string element in RegReader.spurModeList)
	 spurModeBox.Items.Add(element);
      spurModeBox.SelectedIndex = 0;
      // Makes Requested accept only indices of the items just added.
      spurModeBox.MaxIndex = RegReader.spurModeList.Length -1;
      // SelectionChangeCommitted is raised only by a user choice, not when SelectedIndex is set in
      // code, so restoring the index sends nothing.
      spurModeBox.SelectionChangeCommitted += ComboBox_SelectionChangeCommitted;
      spurModeActual = new MyLabel("", this);


      // ***** AmModulationBox *****
      rowCount++;
      label = new MyLabel("AM Modulation", this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
      AmModulationBox = new NumberBox();
      Controls.Add(AmModulationBox);
      AmModulationBox.Name = "AMD";
      AmModulationBox.DecimalPlaces = 1;
      AmModulationBox.Increment = RegReader.AmModulationStep;
      AmModulationBox.Minimum = RegReader.AmModulationMin;
      AmModulationBox.Maximum = RegReader.AmModulationMax;
      AmModulationBox.Value = RegReader.AmModulationDefault;
      AmModulationBox.ValueChanged += NumberBox_ValueChanged;
      AmModulationActual = new MyLabel("dB     ", this);

      // ***** AmFreqBox *****
      rowCount++;
      label = new MyLabel("AM Frequency", this);
      label.TextAlign = ContentAlignment.MiddleRight;
      label.Anchor = AnchorStyles.Right;
      AmFreqBox = new NumberBox();
      Controls.Add(AmFreqBox);
      AmFreqBox.Name = "AMF";
      AmFreqBox.DecimalPlaces = 3;
      AmFreqBox.Increment = RegReader.AmFreqStep;
      AmFreqBox.Minimum = RegReader.AmFreqMin;
      AmFreqBox.Maximum = RegReader.AmFreqMax;
      AmFreqBox.Value = RegReader.AmFreqDefault;
      AmFreqBox.ValueChanged += NumberBox_ValueChanged;
      AmFreqActual = new MyLabel("kHz", this);

      ResumeLayout();
      return;
   }

   // Note: Suppress unnecessary commands.
   private void textBox_Leave(object sender, System.EventArgs e) {
      MyTextBox itemBox = (MyTextBox)sender;
      if (!itemBox.changed) return;
      itemBox.changed = false;
      if (mainProgram.suppressEvents) {
	 return;
      }
      mainProgram.mainForm.sweepPanel.nameLabel.Text = itemBox.Text;
      string s = String.Format("Name {0}", itemBox.Text);
      mainProgram.sendCommand(s, itemBox.Name);
   }

   /// <summary>
   /// The changed flag is set only while events are not suppressed, so text written by restore code
   /// does not count as an edit.
   /// </summary>
   private void textBox_TextChanged(object sender, System.EventArgs e) {
      if (mainProgram.suppressEvents) return;
      MyTextBox cell = (MyTextBox) sender;
      cell.changed = true;
   }

   private void NumberBox_ValueChanged(object sender, System.EventArgs e)  
   {
      NumberBox cell = (NumberBox)sender;	
      decimal number = cell.Value;
      // The default command is the control's Name, its value and "M". It is formatted with the
      // invariant culture, so the decimal separator is always '.'.
      string s = String.Format(CultureInfo.InvariantCulture, "{0} {1} M", cell.Name, number);
      
      switch(cell.Name) {
	 case "Freq":
	    break;
	 case "FSTEP":
	    // Makes the frequency box's arrows move by the chosen step. The FSTEP command itself still
	    // uses the default format.
	    freqBox.Increment = number;
	    break;
	 case "OFFSET":
	    break;
	 case "PHASE":
             s = String.Format(CultureInfo.InvariantCulture, "PHASE {0}", number);
	    break;
	 case "AMD":
	    // Doubling, rounding and halving snaps the value to the nearest 0.5. For example, 7.3
	    // gives 14.6, then 15, then 7.5. Decimal.Round rounds halves to even, so 7.25 gives 14.5,
	    // then 14, then 7.
	    number = Decimal.Round(number+number)/2;
	    AmModulationBox.Value = number;	 // Restore enhanced decimal.
	    s = String.Format(CultureInfo.InvariantCulture, "AMD {0}", number);
	    break;
	 case "AMF":
	    // AM frequency is sent in kHz, not with the default "M" suffix.
	    s = String.Format(CultureInfo.InvariantCulture, "AMF {0} kHz", AmFreqBox.Value);
	    break;
	 // An unrecognised Name is reported and nothing is sent.
	 default:
	    mainProgram.reportError(String.Format(
	       "CW Panel: {0}: Unknown NumberBox", cell.Name));
	    return;
      }
      // The side effects above, such as the new freqBox increment and the rounded AM value, still
      // happen during suppression; only the send is skipped.
      if (mainProgram.suppressEvents) {
	 return;
      }

      mainProgram.sendCommand(s, cell.Name);
      switch (cell.Name) {
	 case "OFFSET":
	    // After an offset change, the frequency is queried again and all readouts are redrawn.
	    regReader.Query("Freq");
	    mainProgram.mainForm.displayActuals();
	    break;
      }
   } // end of NumberBox_ValueChanged()

   private void ComboBox_SelectionChangeCommitted(object sender, System.EventArgs e)  
   {
      ComboBox cell = (ComboBox)sender;	
      int index = cell.SelectedIndex;
      string s = "";

      switch (cell.Name) {
	 case "SDN":
	    // With the serial port closed, the readout text is set locally, so the display still
	    // follows the choice without hardware.
	    if (!mainProgram.sp.IsOpen)
	       mainProgram.regReader.spurModeText = RegReader.spurModeOptions[index];
	    // The command uses spurModeOptions at the same index as the displayed spurModeList item,
	    // so both arrays must line up.
	    s = String.Format("SDN {0}", RegReader.spurModeOptions[index]);
	    break;
	 default:
	    mainProgram.reportError(String.Format(
	       "CW Panel: {0}: Unknown ComboBox", cell.Name));
	    return;
      }
      if (s == "")
	 return;
      mainProgram.sendCommand(s, cell.Name);
      switch (cell.Name) {
	 case "INTFRAC":
	    regReader.DallQuery();	// Updates Freq, DivRatio and pllFactor
	    regReader.ListQuery();
	    break;
      }
   } // end of ComboBox_SelectionChangeCommitted()

   /// <summary>
   /// Copies each control's Requested value into it in this order. The first rejected value stops
   /// the rest and shows a warning naming that control. Setting number box values raises the same
   /// ValueChanged handler as a user edit, so commands are sent unless the caller has set
   /// suppressEvents.
   /// </summary>
   public void initializeRegisters(){
      string s = null;
      try {
	 /*
	  * s holds the name of the control being set, so that the
	  * warning below can report which value was rejected.
	  */
	 nameBox.Text		= nameBox.Requested;
	 s = freqBox.Name;	freqBox.Value		= freqBox.Requested;
	 s = freqStepBox.Name;	freqStepBox.Value	= freqStepBox.Requested;
	 s = offsetBox.Name;	offsetBox.Value		= offsetBox.Requested;
	 s = spurModeBox.Name;	spurModeBox.SelectedIndex
				    			= spurModeBox.Requested;
      	 s = AmModulationBox.Name;	AmModulationBox.Value	= AmModulationBox.Requested;
      	 s = AmFreqBox.Name;	AmFreqBox.Value		= AmFreqBox.Requested;
      }
      catch {
	 MessageBox.Show("Invalid Value for " + s, "Warning");
      }
      return;
   } // end of initializeRegisters()

   /// <summary>
   /// Only copies text RegReader already holds and sends no query; callers refresh RegReader first,
   /// as the OFFSET path does.
   /// </summary>
   public void displayActuals(){
      freqActual.Text = regReader.freqText;
      freqStepActual.Text = regReader.freqStepText;
      offsetActual.Text = regReader.offsetText;
      spurModeActual.Text = regReader.spurModeText;
      AmModulationActual.Text = regReader.AmModulationText;
      AmFreqActual.Text = regReader.AmFreqText;
   }
}
