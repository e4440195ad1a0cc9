/// <summary>
/// Snapshot of every panel setting, saved and loaded with XmlSerializer, so the fields stay public
/// and a parameterless constructor is required.
/// </summary>
public class AllState
{
    private static int instantiationCount = 0;
    // CW Panel
    public int SynthMode;

    public string synthName;                 // Character string from Name <chars> (no spaces).
    public decimal Frequency;                // in MHz.       3 or 4 dec. places.
    public decimal FrequencyStep;            // in MHz.
    public decimal Offset;                   // in MHz.
    public int SpurMode;
    public decimal AmModulation;             // AM Mod in dB (0 to 31.5 dB)  0.5 dB resolution.
    public decimal AmFreq;                   // AM Freq in kHz  Variable res.

    // Power Panel
    public decimal powerLevel;               // in dBm. 0.1 dB res.
    public int RF_Enable;
    public int powerOn;

    // Ref Panel
    public int ReferenceSource;  // external or internal
    public decimal ReferenceFreq;                // MHz.

    // sweepPanel
    public decimal SweepStartFreq;		     // MHz
    public decimal SweepStopFreq;		     // MHz
    public decimal SweepStepFreq;		     // MHz
    public decimal SweepRateFreq;	         // ms/pt  3 dec. places.
    public decimal SweepRetraceTime;	     // ms 
    public int SweepTriggerMode;

    // PowerPanel
    public decimal RF_Level;

    // Output Control Panel
    public int MuxOut;			             // Mux output. 1 to 7 
    public decimal ReferenceTrim;

    public ListData listData = null;

    /// <summary>
    /// Exactly six entries; pack and unpack copy indices 0 to 5, so regReader.register must hold at
    /// least six.
    /// </summary>
    public int[] register = new int[6];

    public AllState() {
        instantiationCount++;
        listData = new ListData();
    }

    /// <summary>
    /// Copies current GUI values into this object; the main form and all its panels must already
    /// exist.
    /// </summary>
    public void pack() {
	// Fetch values from GUI.
	CW_Panel	cwPanel = mainProgram.mainForm.CW_panel;
	SweepPanel	sweepPanel = mainProgram.mainForm.sweepPanel;
	PowerPanel	powerPanel = mainProgram.mainForm.powerPanel;
	RefPanel	refPanel = mainProgram.mainForm.refPanel;

	SynthMode = mainProgram.mainForm.modePanel.modeBox.SelectedIndex;

	synthName = cwPanel.nameBox.Text;
	Frequency = cwPanel.freqBox.Value;
	FrequencyStep = cwPanel.freqStepBox.Value;
	Offset = cwPanel.offsetBox.Value;
	SpurMode = cwPanel.spurModeBox.SelectedIndex;
	AmModulation = cwPanel.AmModulationBox.Value;
	AmFreq = cwPanel.AmFreqBox.Value;

	powerLevel = powerPanel.RfLevelBox.Value;
	RF_Enable = powerPanel.RfEnable.Value;
	powerOn = powerPanel.powerBtn.Value;

	SweepStartFreq = sweepPanel.sweepStartBox.Value;
	SweepStopFreq = sweepPanel.sweepStopBox.Value;
	SweepStepFreq = sweepPanel.sweepStepBox.Value;
	SweepRateFreq = sweepPanel.sweepRateBox.Value;
	SweepRetraceTime = sweepPanel.sweepRetraceBox.Value;
	SweepTriggerMode = sweepPanel.triggerModeBox.SelectedIndex;

	// Save Register contents.
	for (int registerIndex = 0; registerIndex < 6; registerIndex++)
	    register[registerIndex] = mainProgram.regReader.register[registerIndex];

	ReferenceSource = refPanel.refSourceBox.SelectedIndex;
	ReferenceFreq = refPanel.refFreqBox.Value;
	mainProgram.mainForm.listPanel.packListData(listData);
	return;
    } // end of pack method.

    public void unpack() {
	// With suppressEvents set, the CW panel handlers skip sending commands, so loading a file does
	// not re-send every value. The previous value is kept and restored rather than forced to
	// false.
	bool oldValue = mainProgram.suppressEvents;
	mainProgram.suppressEvents = true;
	try {

	CW_Panel	cwPanel = mainProgram.mainForm.CW_panel;
	SweepPanel	sweepPanel = mainProgram.mainForm.sweepPanel;
	PowerPanel	powerPanel = mainProgram.mainForm.powerPanel;
	RefPanel	refPanel = mainProgram.mainForm.refPanel;
	ListPanel	listPanel = mainProgram.mainForm.listPanel;

	// Assigning SelectedIndex outside the item list throws, so a stored index must still exist in
	// the combobox.
	mainProgram.mainForm.modePanel.modeBox.SelectedIndex = SynthMode;

	cwPanel.nameBox.Text = synthName;
	cwPanel.freqBox.Value = Frequency;
	cwPanel.freqStepBox.Value = FrequencyStep;
	cwPanel.offsetBox.Value = Offset;
	cwPanel.spurModeBox.SelectedIndex = SpurMode;
	cwPanel.AmModulationBox.Value = AmModulation;

	// An out-of-range AM frequency falls back to the default.
	try { cwPanel.AmFreqBox.Value = AmFreq; }
	catch { cwPanel.AmFreqBox.Value = RegReader.AmFreqDefault; }

	powerPanel.RfLevelBox.Value = powerLevel;
	powerPanel.RfEnable.Value = RF_Enable;
	powerPanel.powerBtn.Value = powerOn;

	// The sweep and list panels only display the name, so they are updated here by hand.
	sweepPanel.nameLabel.Text = synthName;
	sweepPanel.sweepStartBox.Value = SweepStartFreq;
	sweepPanel.sweepStopBox.Value = SweepStopFreq;
	sweepPanel.sweepStepBox.Value = SweepStepFreq;
	sweepPanel.sweepRateBox.Value = SweepRateFreq;
	sweepPanel.sweepRetraceBox.Value = SweepRetraceTime;
	sweepPanel.triggerModeBox.SelectedIndex = SweepTriggerMode;

	listPanel.nameLabel.Text = synthName;

	// Restore registers.
	for (int registerIndex = 0; registerIndex < 6; registerIndex++)
	    mainProgram.regReader.register[registerIndex] = register[registerIndex];

	refPanel.refSourceBox.SelectedIndex = ReferenceSource;
	refPanel.refFreqBox.Value = ReferenceFreq;

	mainProgram.mainForm.listPanel.unpackListData(listData, true);

	// Restored only after every control is set, so none of the assignments above send a command,
	// and restored too when an assignment throws.
	} finally { mainProgram.suppressEvents = oldValue; }
	return;
    } // end of unpack method.
}
