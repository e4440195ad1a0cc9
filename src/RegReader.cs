using System;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

// *************************************************************
/// <summary>
/// This is the data model of the application. It contains all the
/// data that is used by the synthesizer source. Additionally the
/// class includes event handler that output event messages when
/// the data changes.
/// </summary>
public class RegReader {
    
    public enum synthMode {CW, Sweep, List}; //to select GUI Mode
  
//------------------------------ Ranges Supported ----------------------------------------
    
    public static readonly decimal FreqMin = 10.0000M; // (MHz) Lowest settable output freq from the LO source
    public static readonly decimal FreqMax = 34000.0000M; // (MHz) Highest settable output freq from the LO source
    public static readonly decimal FreqStepDefault = 1.0000M; // (Mhz) 
    public static readonly decimal FreqStepMin = 0.00000M; // (Mhz)
    public static readonly decimal FreqStepMax = 100.0000M; // (Mhz)
    public static readonly decimal OffsetDefault = 0.0000M;
    public readonly static decimal OffsetMin = -4000.00000M; // (MHz)
    public readonly static decimal OffsetMax = 4000.0000M; // (MHz)
    public static string[] synthModeList = { "CW", "SWEEP", "LIST" };
    public static decimal freqDefault = 2440.000000M;
    public const int spurModeDefault = 0;
    public static string[] spurModeList = { "Low Noise 1", "Low Noise 2", "Low Spur 1", "Low Spur 2" };
    public static string[] spurModeOptions = { "LN1", "LN2", "LS1", "LS2" }; //commands to switch modes
    public readonly static decimal AmModulationDefault = .0M; // percent modulation
    public readonly static decimal AmModulationMin = .0M;
    public readonly static decimal AmModulationMax = 31.5M;
    public readonly static decimal AmModulationStep = .5M;
    public readonly static decimal AmFreqDefault = 1.000M; // default AM frequency (KHz)
    public readonly static decimal AmFreqMin = .001M; // minimum AM frequency (KHz)
    public readonly static decimal AmFreqMax = 10.000M; // maximum AM frequency (KHz)
    public readonly static decimal AmFreqStep = .100M; // AM frequency increment 
    public const int refSourceDefault = 0;
    public readonly static decimal refFreqDefault = 10.0000M; // default frequency (Mhz)
    public readonly static decimal refFreqMax = 120.0000M; // Maximum frequency (Mhz)
    public readonly static decimal refFreqMin = 5.0000M; // Minimum frequency (Mhz)
    public readonly static decimal refTrim10Default = 0M; // default digital trim value (hz)
    public readonly static decimal refTrim10Max = 511M; // Maximum digital trim value (hz)
    public readonly static decimal refTrim10Min = -512M; // Minimum digital trim value (hz)
    public readonly static decimal RfLevelDefault = 1.00M; // default rf output level (dBm)
    public readonly static decimal RfLevelMin = -50.00M; // minimum rf output level (dBm)
    public readonly static decimal RfLevelMax = 20.00M; // maximum rf output level (dBm)
    public readonly static decimal RfLevelStep = 1.00M; // rf output level increment (dB)
    public readonly static decimal rfPowerLevelMin = -20M;
    public readonly static decimal rfPowerLevelMax = 13M;
    public static decimal sweepStartDefault = 2100.0000M; // sweep start frequency (Mhz)
    public static decimal sweepStartMin = 10M;
    public static decimal sweepStopDefault = 2800.0000M; // sweep stop frequency (Mhz)
    public readonly static decimal sweepStopMax = 19000M;
    public readonly static decimal sweepStepDefault = 1M; // (kHz)
    public readonly static decimal sweepStepMin = .00001M;
    public readonly static decimal sweepStepMax = 4294M;
    public readonly static decimal sweepRateMin = 0.1M;
    public readonly static decimal sweepRateMax = 1000000M;
    public readonly static decimal sweepRateDefault = 1.0M;
    public readonly static decimal sweepRetraceMin = 0M;
    public readonly static decimal sweepRetraceMax = 10000M;
    public readonly static decimal sweepRetraceDefault = 0M;
    public static string[] TmodeList = { "AUTO", "MANUAL", "EXTERNAL", "EXTSTEP" };
    public const int triggerModeAuto = 0;
    public const int triggerModeManual = 1;
    public const int triggerModeExternal = 2;
    public const int triggerModeExtstep = 3;
   

//------------------------ Property Sheet Values --------------------------------------
    public string status = null;
    public bool locked = false; // LO locked?
    private bool sub1 = false; // Sub Oscillator One locked
    private bool sub2 = false; // Sub Oscillator Two locked
    private bool mainSynth = false; // Main Synthesizer locked
    public string synthModeText = null;
    public int polls = 0;
    public int clock = 0;
    public string vbat = null;
    public string temperature = null;
    public string sourceName = "Source";

    public string freqText = null;
    public decimal freqRequested;
    public string freqStepText = null;
    public string offsetText = null;
    public string AmModulationText = null;
    public string AmFreqText = null;
    public string refSourceText = null;
    public string refFreqText = null;
    public string refTrim = null;
    public string refTrim10 = null;
    public string RfLevelText = null;
    public string RFenabledText = null;
    public int RFenabled;
    public string sweepStartText = null;
    public string sweepStopText = null;
    public string sweepStepText = null;
    public string sweepRateText = null;
    public string sweepRetraceText = null;
    public string triggerModeText = null;
    public string sweepRunningText = null;
    public int spurMode;
    public string spurModeText = null;
    public int rfPowerLevel;
    public string rfPowerLevelText = null;
    public decimal[] listFreq = new decimal[ListData.RowCount];
    public decimal[] listFreqActual = new decimal[ListData.RowCount];
    public decimal[] listRfLevel = new decimal[ListData.RowCount];
    public string powerOnText = null;
    public int powerOn;
    public string MuxText = null;
    public int Mux;
    public int LDF;
    public int LDP;
    public string feedbackText = null;
    public int feedback;
    public int VCO_Divider;

    public bool firstUpdate;

    public int[] register = new int[6]; //digital registers from PLL

//------------------------ Event Handling Section ---------------------------------
    // These event messages use the same structure as the System.EventHandler;
    // I define them here so that I can differentiate this classes event from
    // other up and down event messages.
	
    public event EventHandler ListChange; //Event indicating change in mode to LIST
	public event EventHandler NameChange; // Event indicating change in the name of the source

//---------------------------------------------------------------------------------
// Comment : Constructor
//---------------------------------------------------------------------------------

    public RegReader(){
    	firstUpdate = true;
        freqText = "Not Read";       
        refTrim10 = refTrim10Default.ToString();
        rfPowerLevel = Convert.ToInt32(rfPowerLevelMax);
        RFenabled = 1; // RF is on by default
        powerOn = 1; // Power on is on by default

    }
    
// *************************************************************
/// <summary>
/// Converts a string containing a frequency to a decimal value
/// with units of Mhz.
/// </summary>
/// <param name="input">String containing the frequency value.</param>
/// <param name="units">The units of the frequency.</param>
/// <returns>Decimal value of the frequency.</returns>
private decimal parseMegaherz(string input, string units){
    // -1 is the failure value for every parse helper in this class, so a genuine reading of -1
    // looks the same as an error.
    decimal output = -1;
    
    // Convert String Input into Decimal Value. The device writes a decimal point, so the
    // invariant culture reads it whatever the current culture is.
    if (!decimal.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out output)){
        // A failed parse is retried in the current culture with '.' swapped for ','.
        string commaInput = input.Replace ('.', ',');               
    	if (!decimal.TryParse(commaInput, out output)){   
             mainProgram.reportError ("ParseMegaherz : Invalid Data");
             return (-1);
        }
    }
    // check what kind of unit the frequency is in and convert to Mhz
    // return the result

    switch (units.ToUpper()){
        case "MHZ":
            return output;

        case "KHZ":
            return (output / 1000);

        case "GHZ":
            return (output * 1000);
    }

    return -1;
}

// *************************************************************
/// <summary>
/// Converts a string containing a decimal value to a decimal number
/// </summary>
/// <param name="input">
/// String containing a decimal number.
/// </param>
/// <returns>
/// Decimal value of the input.
/// </returns>
private decimal parseDecimal(string input){
    decimal output;
    
    if (decimal.TryParse(input, NumberStyles.Number, CultureInfo.InvariantCulture, out output))return (output);
    
    string commaInput = input.Replace ('.', ',');
    if (decimal.TryParse(commaInput, out output))return (output);
    
    mainProgram.reportError ("ParseDecimal : Invalid Data: "+input);
    return (-1);
}

// *************************************************************
/// <summary>
/// Converts a string containing an integer value to a decimal number.
/// </summary>
/// <param name="input">
/// String containing an integer.
/// </param>
/// <returns>
/// Integer value of the input.
/// </returns>
private int parseInteger(string input){
    int output;
    
    if (int.TryParse(input, out output))return (output);
    
    mainProgram.reportError ("ParseInteger : Invalid Data: "+input);
    return (-1);
}

    /// <summary>
    /// Entry n holds the lowest n bits set, so getBits can take a field up to 16 bits wide.
    /// </summary>
    static int[] bitMask = { 0, 0x1, 0x3, 0x7, 0xF, 0x1F, 0x3F, 0x7F, 0xFF, 
	                          0x1FF, 0x3FF, 0x7FF, 0xFFF, 0x1FFF, 0x3FFF, 0x7FFF, 
	                          0xFFFF };

// *************************************************************
/// <summary>
/// Extracts the bits from position end up to position start
/// of a register value.
/// </summary>
private int getBits(int input, int start, int end){
    int output;
    // The width counts both ends: start 7 and end 4 gives width 4, so the mask is 0xF and bits
    // 7..4 come back as a value from 0 to 15. start must be >= end, and the width must be at most
    // 16, the last entry in bitMask.
    int width = start - end + 1;
    // Shift binds tighter than &, so the input is shifted right first and then masked.
    output = input >> end & bitMask[width];
    return output;
}

//------------------------ Data Source Connection Stuff ---------------------------------

    // Send a command to read all registers and then parse the output
	// This is how data is initially collected from the connected 
	// data source

public void DallQuery(){

    // When suppressDall is set, the whole register read is skipped.
    if (mainProgram.suppressDall) return;
    
    StringReader SR;
    string tempString = "";
    string inputLine;
    // The caller's suppressTimer setting is saved here and set back at the end, read or not, so
    // the polling timer stays off only while the port is busy with DALL.
    bool saveValue = mainProgram.suppressTimer;
    int errCount = 0;

    mainProgram.suppressTimer = true;
    mainProgram.sp.WritePort("DALL"); // read the registers
    tempString = mainProgram.sp.commInput(); // get the output
    // A reply shorter than 250 characters counts as a failed read.
    if (tempString.Length < 250){
        mainProgram.reportError("Registers could not be read");
        firstUpdate = false;
        
    }
    else{
        SR = new StringReader(tempString);

        // Start reading the first lien of data
        inputLine = SR.ReadLine ();
        // read until the output string is used up
        while (inputLine != null){ // parse the input line if there is one
            // Each line is parsed on its own, so one bad line does not stop the rest. Only the
            // first two failures show a message box, and the total is reported once after the
            // loop.
            if (inputLine != "") try{parseDallLine (inputLine); }
                catch { 
                	if (++errCount<3) MessageBox.Show (inputLine,"Exception in Read-Registers"); 
                }
            inputLine = SR.ReadLine ();
        }
        if (errCount>2) MessageBox.Show(string.Format("Total errors = {0}", errCount), "Unexpected output from Read-Registers");
        // The form is refreshed only after every line has updated the model and the panel
        // requests.
        mainProgram.mainForm.displayActuals ();
    }
    mainProgram.suppressTimer = saveValue;
}    
    
// *************************************************************
/// <summary>
/// This function parses the contents of a line of data read from
/// the data source.  The data is then written to the appropriate 
/// places in the RegReader datastructure and event messages indicating
/// which values have changed are sent.
/// </summary>
/// <param name="line">
/// A line of data read from the data source.
/// </param>
public void parseDallLine(string line){
    // Semicolons are removed and the line is split on any whitespace with empty entries dropped,
    // so fields are picked out by position. Each case indexes its own fixed positions, and a short
    // line throws an IndexOutOfRange exception that DallQuery catches.
    line = line.Replace(";", "");
    string[] fields = line.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
    int tempInt;
    decimal tempdec;
    string tempString;

    switch (fields[0].ToUpper()){

        // This is the echo of the command itself and carries no data.
        case "DALL":
            return; // This is what everything else is supposed to be

        // Lock Indicator
        case "S1":
            if (fields.Length > 1)
                mainProgram.mainForm.lockLine.Lock = mainProgram.regReader.locked = (fields[1].ToUpper() == "LOCKED");
            break;

		// Name of this Source
        case "NAME":
            // When no name is given, the default name "Source" is used. Otherwise the remaining
            // fields are joined with single spaces, because the split broke the name apart at
            // spaces.
            if (fields.Length < 2) {
            	tempString="Source";
            }
            else {
        	    tempString = fields[1];
        	    for (int i=2; i<fields.Length; i++) tempString+= " "+fields[i];
            }
            mainProgram.mainForm.CW_panel.nameBox.Requested = tempString;
			// NameChange is raised only when the name really changes. The event is invoked without
			// a null check, so a subscriber must exist before a NAME line is parsed.
			if (string.Compare(tempString,sourceName)!=0){
				sourceName = tempString; NameChange(this, System.EventArgs.Empty);
			}
            break;

        // Frequency
        case "F":
            // The text shown uses fields 5 and 6, while the requested value is parsed from fields
            // 1 and 2. The line therefore needs at least seven fields.
            freqText = fields[5]+" "+fields[6];
            mainProgram.mainForm.CW_panel.freqBox.Requested = 
                parseMegaherz(fields[1], fields[2]);
            break;

        // Offset
        case "OFF":
        case "OFFSET":
            offsetText = fields[1] + " " + fields[2];
            mainProgram.mainForm.CW_panel.offsetBox.Requested = 
                parseMegaherz(fields[1], fields[2]);
            break;

        // FreqStep
        case "FS":
        case "FSTEP":
            freqStepText = fields[1] + " " + fields[2];
            mainProgram.mainForm.CW_panel.freqStepBox.Requested = 
                parseMegaherz(fields[1], fields[2]);
            break;

        // SweepStart
        case "START":
            sweepStartText = fields[5] + " " + fields[6];
            mainProgram.mainForm.sweepPanel.sweepStartBox.Requested = 
                parseMegaherz(fields[1], fields[2]);
            break;

        // SweepStop
        case "STOP":
            sweepStopText = fields[5] + " " + fields[6];
            mainProgram.mainForm.sweepPanel.sweepStopBox.Requested = 
                parseMegaherz(fields[1], fields[2]);
            break;

        // SweepStep
        case "STEP":
            sweepStepText = fields[1] + " " + fields[2];
            mainProgram.mainForm.sweepPanel.sweepStepBox.Requested = 
                parseMegaherz(fields[1], fields[2]);
            break;

        // SweepRate
        case "RATE":
            // Field 2 is skipped here, so the displayed text is the value followed by field 3.
            sweepRateText = fields[1] + " " + fields[3];
            mainProgram.mainForm.sweepPanel.sweepRateBox.Requested = 
                parseDecimal(fields[1]);
            break;

        // SweepRetrace
        case "RTIME":
            sweepRetraceText = fields[1] + " " + fields[3];
            mainProgram.mainForm.sweepPanel.sweepRetraceBox.Requested = 
                parseDecimal(fields[1]);
            break;

        // Trigger Mode
        case "TMODE":
            triggerModeText = fields[1];
            // IndexOf is case-sensitive and returns -1 for a trigger mode that is not in
            // TmodeList. That -1 is passed straight to the box.
            tempInt = Array.IndexOf (TmodeList, fields[1]);
            mainProgram.mainForm.sweepPanel.triggerModeBox.Requested = tempInt;
            break;

        // Attenuator
        case "ATT":
            break;

        // Output Power Level
        case "PWR":
            RfLevelText = fields[1] + " " + fields[3];
            if (fields.Length > 4 ) RfLevelText += " " + fields[4];
            mainProgram.mainForm.powerPanel.RfLevelBox.Requested = 
                parseDecimal(fields[1]);
            break;

        // Output Level
        case "PLEVEL":
            break;

        // Power On
        case "PDN":
            powerOnText = fields[1];
            mainProgram.mainForm.powerPanel.powerBtn.Requested = 
                parseInteger(fields[1]);
            break;

        // RF Output Enabled
        case "OEN":
            RFenabledText = fields[1];
            mainProgram.mainForm.powerPanel.RfEnable.Requested = 
                parseInteger(fields[1]);
            break;

        // Mode
        case "MOD":
        case "MODE":
            synthModeText = fields[1];
            tempInt = Array.IndexOf (synthModeList,fields[1]);
            mainProgram.mainForm.modePanel.modeBox.Requested = tempInt;
            break;

        // Reference Oscillator Source
        case "REFS":
            refSourceText = fields[1];
            mainProgram.mainForm.refPanel.refSourceBox.Requested = 
                    int.Parse (fields[1]);
            break;

        // Reference Oscillator Frequency
        case "REF":
            refFreqText = fields[1] + " " + fields[2];
            mainProgram.mainForm.refPanel.refFreqBox.Requested =
                parseMegaherz(fields[1], fields[2]);
            break;
        // Reference Oscillator Trim values (original version)  
        case "REFTRIM":
            refTrim = fields[1];
            break;

        // Reference Oscillator Trim values (revised version)
        case "REFT10":
            break;
        
        // Main Synthesizer Lock Status
        case "SUB1": //previously "MAIN1"
             sub1 = (fields[2] == "locked");
             mainProgram.regReader.locked = (sub1 && sub2)? mainSynth : false;
             mainProgram.mainForm.lockLine.Lock = mainProgram.regReader.locked;
             break;

        case "SUB2":
             sub2 = (fields[2] == "locked");
             mainProgram.regReader.locked = (sub1 && sub2)? mainSynth : false;
             mainProgram.mainForm.lockLine.Lock = mainProgram.regReader.locked;
             break;

        // Reference Synthesizer Lock Status
        case "MAIN":
             // The lock word is field 3 here, while it is field 2 for SUB1 and SUB2.
             mainSynth = (fields[3] == "locked");
             mainProgram.regReader.locked = (sub1 && sub2)? mainSynth : false;
             mainProgram.mainForm.lockLine.Lock = mainProgram.regReader.locked;
             break;

        // Charge Pump
        case "CP":
            break;

        // Zero Output and IQ Generation
        case "BUFF2_EN+":
            break;

        case "SDN":
            spurModeText = fields[1];
            tempInt = Array.IndexOf (spurModeOptions, spurModeText);
            // A spur mode that is not recognised falls back to index 0, "LN1", so the box never
            // receives -1.
            if (tempInt == -1) tempInt = 0;
            mainProgram.mainForm.CW_panel.spurModeBox.Requested = tempInt;
            break;

        // AM modulation in percent of carrier, but reported as percent * 10 in kHz
        case "AM":
            // The long form is depth, unit, frequency, unit. A frequency in "Hz" is divided by
            // 1000 to give kHz, so 500 Hz becomes 0.5. The short form has no units and is taken as
            // it stands.
            if (fields.Length >= 5){
                AmModulationText = fields[1] + " " + fields[2];
                AmFreqText = fields[3] + " " + fields[4];
                tempdec = parseDecimal (fields[1]);     // modulation depth in percent
                mainProgram.mainForm.CW_panel.AmModulationBox.Requested = tempdec;
                tempdec = parseDecimal (fields[3]);     // modulation frequency
                if (fields[4] == "Hz") tempdec/= 1000;  // units to kHz
                mainProgram.mainForm.CW_panel.AmFreqBox.Requested = tempdec;
            }
            else{
                AmModulationText = fields[1];
                AmFreqText = fields[2];
                mainProgram.mainForm.CW_panel.AmModulationBox.Requested = parseDecimal (fields[1]);
                mainProgram.mainForm.CW_panel.AmFreqBox.Requested = parseDecimal (fields[2]);
            }
            break;

        case "AMF":
            AmFreqText= fields[1]+" "+fields[2];
            tempdec = parseDecimal (fields[1]);
            if (fields[2] == "Hz" ) tempdec/=1000;
            mainProgram.mainForm.CW_panel.AmFreqBox.Requested = tempdec;
            break;

        case "AMD":
            AmModulationText = fields[1] + " " + fields[2];
            tempdec = parseDecimal (fields[1]);
            mainProgram.mainForm.CW_panel.AmModulationBox.Requested = tempdec;
            break;

        // Sweep Running
        case "RUN":
            sweepRunningText = fields[0];
            mainProgram.mainForm.sweepPanel.startSweepBtn.Requested = 1;
            break;

        // Sweep Halted
        case "HALT":
            sweepRunningText = fields[0];
            mainProgram.mainForm.sweepPanel.startSweepBtn.Requested = 0;
            break;

        // List Value
        case "LI":
        case "S1LI":
        case "S2LI":
            tempInt = parseInteger (fields[1]);
            // The frequency is read from fields 7 and 8. An entry is skipped only when the parse
            // returns -1. The index from field 1 is passed on unchecked.
            tempdec = parseMegaherz(fields[7], fields[8]);
            if (tempdec != -1) mainProgram.mainForm.listPanel.updateList(tempInt, tempdec);
            break;

		// ---- Fault Finder Mode Section ---
		// List of Registers	
        case "ALLREGS":
            // The six register values are hex. A "0X" prefix is removed first because
            // NumberStyles.HexNumber does not accept one. Only the uppercase prefix is removed
            // here.
            for (int i = 0; i<6; i++){ 
            	fields[i+1] = fields[i+1].Replace("0X", "");
            	register[i] = int.Parse(fields[i + 1], NumberStyles.HexNumber); 
            }
            break;

		// Use bits to report internal status
         case "//":
			// Only "// Regs:" lines carry register data. Here the six hex words start at field 2,
			// and only a lowercase "0x" prefix is removed.
			if (fields[1] != "Regs:") break; //could construct other useful lists here
        	for (int i = 0; i<6; i++){
        	    fields[i + 2] = fields[i + 2].Replace("0x", "");
            	register[i] = int.Parse(fields[i + 2], NumberStyles.HexNumber);
            }
            break;
            
        case "-->":
        case "":
            break;  // these lines are not used

        default:
            mainProgram.reportError("Unexpected Response\n" + line);
            break;
    }
}

// *************************************************************
    // Get the value of a single register with a read <reg name> command

public void Query(string queryWord){

    StringReader SR;
    string inputLine;

    mainProgram.sp.WritePort (queryWord); // Read the registers
    string tempString = mainProgram.sp.commInput(); // get the output
    SR = new StringReader(tempString);
    // The first reply line is skipped as the echo of the command, and only the second line is
    // parsed.
    inputLine = SR.ReadLine();
    inputLine = SR.ReadLine();
    if (inputLine == null) return;	// No reply: the port is closed.

    parseDallLine(inputLine);
    
}

// *************************************************************
/// <summary>
/// This function sends a status command to the data source and
/// stores the returned status line.
/// </summary>
public void StatusQuery()
{
    StringReader SR;
    string tempString = "";
    string inputLine;

    mainProgram.sp.WritePort ("STATUS");
    tempString = mainProgram.sp.commInput();
    // A reply shorter than 50 characters is ignored, and the previous status is kept.
    if (tempString.Length < 50)return;
    SR = new StringReader(tempString);
    inputLine = SR.ReadLine();
    inputLine = SR.ReadLine();
    status = inputLine;
    inputLine = SR.ReadLine();
    if (inputLine != null) parseDallLine(inputLine);	// The lock line "S1 locked".
    mainProgram.Status = status; 
}

// *************************************************************
public void ListQuery(){
    string tempString = "";
    string inputLine;
    string[] lineArray;
    int lineNum = 0;
    int entryCount = 0;

    mainProgram.sp.WritePort ("List");
    tempString = mainProgram.sp.commInput();
    StringReader SR = new StringReader(tempString);
    inputLine = SR.ReadLine();
    // The echo line is skipped. Parsing stops at the first blank line or at any line with fewer
    // than nine fields.
    inputLine = SR.ReadLine();
    if (inputLine == null) return;

    while (inputLine != null){
        if (inputLine == "") break;
        lineArray = inputLine.Split(null as char[], StringSplitOptions.RemoveEmptyEntries);
        if (lineArray.Length < 9)break;
        entryCount++;
        // The list index is 1-based on the device: entry 1 goes into slot 0. An index outside
        // 1..32 throws, because the arrays have 32 entries.
        lineNum = int.Parse(lineArray[1]) - 1;
        listFreq[lineNum] = parseMegaherz(lineArray[2], lineArray[3]);
        lineArray[4] = lineArray[4].Replace(";","");
        listRfLevel[lineNum] = parseDecimal(lineArray[4]);
       listFreqActual[lineNum] = parseMegaherz(lineArray[7], lineArray[8]);
        inputLine = SR.ReadLine();
    }
    // A count other than 32 is reported, but the entries already read are kept, and ListChange is
    // still raised.
    if (entryCount != ListData.RowCount) mainProgram.reportError ("List Value count not 32");
    
    if (ListChange != null) ListChange(this, System.EventArgs.Empty);
}}

class SerialNoDialog : Form{
	protected FlowLayoutPanel groupPanel;

    public SerialNoDialog(string[] serial_port) {	
        this.Text = "Select a Synthesizer";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        ControlBox = false;
        MinimizeBox = false;
        MaximizeBox = false;
        ShowInTaskbar = false;
        this.AutoSize = true;
        DesktopLocation = new System.Drawing.Point(10, 10);

        groupPanel = new FlowLayoutPanel();
        Controls.Add(groupPanel);
        groupPanel.FlowDirection = FlowDirection.TopDown;
        groupPanel.BorderStyle = BorderStyle.FixedSingle; 
		RadioButton tempBtn=null;
		for(int i=0; i<serial_port.Length; i++) {
			tempBtn = new RadioButton();
			groupPanel.Controls.Add(tempBtn);
       		tempBtn.Text = serial_port[i];
       		tempBtn.AutoSize = true;
       	}
  
       // first button in the list is checked
       RadioButton button = (RadioButton)groupPanel.Controls[0];
       button.Checked = true;

	  FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
	  Controls.Add(buttonPanel);
	  // The button panel is placed 4 pixels below the radio group, so the group must be fully
	  // filled before this line reads groupPanel.Bottom.
	  buttonPanel.Location = new System.Drawing.Point(8, groupPanel.Bottom + 4);
	  
	  Button OK_Button = new Button();
	  buttonPanel.Controls.Add(OK_Button);
	  OK_Button.Text = "OK";
	  OK_Button.DialogResult = DialogResult.OK;
	  OK_Button.AutoSize = true;
	  AcceptButton = OK_Button;
	  
	  Button cancel_Button = new Button();
	  buttonPanel.Controls.Add(cancel_Button);
	  cancel_Button.Text = "Cancel";
	  cancel_Button.DialogResult = DialogResult.Cancel;
	  cancel_Button.AutoSize = true;
	  CancelButton = cancel_Button;

	  Activate();
    }
	
    /// <summary>
    /// The value is the index of the checked radio button, which matches the position of that port
    /// in the serial_port array passed in. It is -1 when no button is checked.
    /// </summary>
    public int PortIndex {
    	get {
			for(int i=0; i<groupPanel.Controls.Count; i++) {
				RadioButton tempBtn = (RadioButton)groupPanel.Controls[i];
				if (tempBtn.Checked) return i;
			}
			return -1; // should not happen if Cancel button not shown
					 // and serial_port array has at least two ports
		}
    }
}

class LockLine : StatusStrip{
    
    private static System.Drawing.Color[] RedGreen = new System.Drawing.Color[]{System.Drawing.Color.Red, System.Drawing.Color.Green};

    private ToolStripStatusLabel lockLabel = null;
    
    public LockLine(){
      	// The two labels take the first two widths from MainForm.colWidths9, so the lock label
      	// lines up with the columns of the main form.
      	int[] colWidths = MainForm.colWidths9;

      	BackColor = System.Drawing.Color.Ivory;
    	SizingGrip = false;

       	ToolStripStatusLabel dummyL = new ToolStripStatusLabel(); 
       	Items.Add(dummyL);
       	dummyL.Width = colWidths[0];
		dummyL.AutoSize = false;
 
	    lockLabel = new ToolStripStatusLabel();
        Items.Add(lockLabel);
        lockLabel.AutoSize = false;
        lockLabel.Text = "Not Locked";   
        lockLabel.Width = colWidths[1];
	    lockLabel.ForeColor = System.Drawing.Color.White;
        lockLabel.BackColor = System.Drawing.Color.Gray;
        lockLabel.Padding = new System.Windows.Forms.Padding(Font.Height, 0, Font.Height, 0);
        lockLabel.BorderSides = ToolStripStatusLabelBorderSides.All;
        lockLabel.BorderStyle = Border3DStyle.Raised;
    }

	public bool Lock {
		set {
			lockLabel.Text = value ? "Locked" : "Not Locked";
			// false selects index 0, which is red, and true selects index 1, which is green.
			lockLabel.BackColor = RedGreen[Convert.ToInt32(value) & 1];
		}
	}
}
