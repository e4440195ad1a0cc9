/*
 * Exercises the panels with no port open, so each change shows in mainProgram.Status through
 * sendCommand's closed-port branch. The tests check the exact command text, including a decimal
 * point under a comma culture. Other tests feed report lines to regReader.parseDallLine and check
 * the Requested values, actual labels and lock line that those lines fill. xUnit makes a new
 * instance for every test, so the constructor runs StandIn.startDebug before each one.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// With no port open, each panel's command goes to the status line, and report lines given to
/// RegReader fill the panels as a device's replies would.
/// </summary>
public class DebugModeTests
{
   /// <summary>
   /// Picks index in box as a user does, raising SelectionChangeCommitted.
   /// </summary>
   internal static void pick(ComboBox box, int index) {
      // Setting SelectedIndex alone raises SelectedIndexChanged but not SelectionChangeCommitted,
      // which is the event MyPanel's combo handler sends on, so the protected raiser is invoked by
      // reflection.
      box.SelectedIndex = index;
      typeof(ComboBox).GetMethod("OnSelectionChangeCommitted",
	 BindingFlags.NonPublic | BindingFlags.Instance).Invoke(box, new object[] { EventArgs.Empty });
   }

   public DebugModeTests() {
      StandIn.startDebug();
   }

   [Fact]
   public void CwPanelSendsToStatusLine() {
      CW_Panel cw = mainProgram.mainForm.CW_panel;
      cw.freqBox.Value = 2450.5M;
      Assert.Equal("Freq 2450.5 M", mainProgram.Status);
      cw.offsetBox.Value = 10M;	// Queries Freq again, with no reply.
      Assert.Equal("OFFSET 10 M", mainProgram.Status);
      // Index 2 of the spur mode list is sent by its text, as the expected "SDN LS1" shows.
      pick(cw.spurModeBox, 2);
      Assert.Equal("SDN LS1", mainProgram.Status);
      Assert.Equal("LS1", cw.spurModeActual.Text);

      // The device reads a decimal point whatever the user's culture.
      CultureInfo culture = CultureInfo.CurrentCulture;
      // Under de-DE, ToString would write a comma; the command must still read 2451.5 with a
      // point.
      CultureInfo.CurrentCulture = new CultureInfo("de-DE");
      try { cw.freqBox.Value = 2451.5M; }
      finally { CultureInfo.CurrentCulture = culture; }
      Assert.Equal("Freq 2451.5 M", mainProgram.Status);
   }

   [Fact]
   public void SweepPanelSendsToStatusLine() {
      SweepPanel sweep = mainProgram.mainForm.sweepPanel;
      sweep.sweepStartBox.Value = 2200M;
      // The decimal 2200M has no fraction digits, so it prints as "2200" with no trailing point.
      Assert.Equal("START 2200 M", mainProgram.Status);
      sweep.sweepRateBox.Value = 2.5M;
      Assert.Equal("RATE 2.5", mainProgram.Status);
      pick(sweep.triggerModeBox, 1);
      Assert.Equal("TMODE MANUAL", mainProgram.Status);
      // Setting Value to 1 checks the button, which raises CheckedChanged and sends the bare word
      // "RUN".
      sweep.startSweepBtn.Value = 1;
      Assert.Equal("RUN", mainProgram.Status);
   }

   [Fact]
   public void PowerAndRefPanelsSendToStatusLine() {
      mainProgram.mainForm.powerPanel.RfLevelBox.Value = -3.5M;
      Assert.Equal("PWR -3.5", mainProgram.Status);
      mainProgram.mainForm.powerPanel.powerBtn.Value = 1;
      Assert.Equal("PDN 1", mainProgram.Status);
      // The reference source goes out as its index, not its text.
      pick(mainProgram.mainForm.refPanel.refSourceBox, 1);
      Assert.Equal("REFS 1", mainProgram.Status);
      mainProgram.mainForm.refPanel.refFreqBox.Value = 12M;
      Assert.Equal("REF 12 M", mainProgram.Status);
   }

   [Fact]
   public void ModeChoiceSendsAndShowsItsPanel() {
      MainForm form = mainProgram.mainForm;
      // The form is shown first because WinForms reports a child's Visible as false while its form
      // is hidden, which would make the asserts below fail for every panel.
      form.Show();
      // Setting SelectedIndex also raises SelectedIndexChanged, which MainForm uses to show the
      // list panel and hide the CW panel.
      pick(form.modePanel.modeBox, 2);
      Assert.Equal("MODE LIST", mainProgram.Status);
      Assert.True(form.listPanel.Visible);
      Assert.False(form.CW_panel.Visible);
      form.listPanel.levelBox[2].Value = -2.5M;
      // levelBox[2] is entry 3, named "LI 3". The frequency comes from freqBox[2], whose default
      // value keeps its six decimal places, and the level keeps the -2.5 it was given.
      Assert.Equal("LI 3 2440.000000 M -2.5", mainProgram.Status);
      form.Close();
   }

   [Fact]
   public void ReportLinesFillPanelsAndLockLine() {
      RegReader reader = mainProgram.regReader;
      MainForm form = mainProgram.mainForm;
      foreach (string line in new string[] {
	    "NAME Bench Synth", "F 2450.000000 MHz; Actual Frequency 2460.000000 MHz",
	    "AMF 500 Hz", "RATE 2.000 ms; ms/pt", "TMODE EXTERNAL", "RUN", "PWR -3.00 dBm; dBm",
	    "OEN 0", "REFS 1", "MODE SWEEP", "LI 3 2500.000000 MHz 1.00; dBm Actual 2510.000000 MHz",
	    "S1 locked", "SUB1 PLL locked", "SUB2 PLL locked", "MAIN PLL status locked" })
	 reader.parseDallLine(line);
      // The NAME line fills both the CW name box's Requested value and, through the NameChange
      // event, the sweep panel's title label.
      Assert.Equal("Bench Synth", form.CW_panel.nameBox.Requested);
      Assert.Equal("Bench Synth", form.sweepPanel.nameLabel.Text);
      Assert.Equal(2450M, form.CW_panel.freqBox.Requested);
      Assert.Equal("2460.000000 MHz", reader.freqText);
      // "AMF 500 Hz" is stored in kHz, so 500 Hz becomes 0.5.
      Assert.Equal(0.5M, form.CW_panel.AmFreqBox.Requested);
      Assert.Equal(2M, form.sweepPanel.sweepRateBox.Requested);
      // EXTERNAL sits at index 2 of TmodeList, and the bare "RUN" line sets the sweep button's
      // Requested value to 1.
      Assert.Equal(2, form.sweepPanel.triggerModeBox.Requested);
      Assert.Equal(1, form.sweepPanel.startSweepBtn.Requested);
      Assert.Equal(-3M, form.powerPanel.RfLevelBox.Requested);
      Assert.Equal(0, form.powerPanel.RfEnable.Requested);
      Assert.Equal(1, form.refPanel.refSourceBox.Requested);
      Assert.Equal(1, form.modePanel.modeBox.Requested);
      // The LI report carries the entry's actual frequency, which updateList writes into
      // freqActual[2] for entry 3.
      Assert.Equal("2510.000000 MHz", form.listPanel.freqActual[2].Text);
      Assert.Equal("Locked", form.lockLine.Items[1].Text);
      // The SUB2 PLL line drives lock line item 1, and an "unlocked" report turns it to "Not
      // Locked".
      reader.parseDallLine("SUB2 PLL unlocked");
      Assert.Equal("Not Locked", form.lockLine.Items[1].Text);

      // Parsing alone fills regReader's texts; the actual labels only change when displayActuals
      // copies them.
      form.displayActuals();
      Assert.Equal("2460.000000 MHz", form.CW_panel.freqActual.Text);
      Assert.Equal("2.000 ms/pt", form.sweepPanel.sweepRateActual.Text);
      Assert.Equal("-3.00 dBm", form.powerPanel.RfLevelActual.Text);
      Assert.Equal("SWEEP", form.modePanel.modeActual.Text);

      // The device writes a decimal point whatever the user's culture.
      CultureInfo culture = CultureInfo.CurrentCulture;
      // Parsing must read the device's point as a decimal point even when the current culture uses
      // a comma.
      CultureInfo.CurrentCulture = new CultureInfo("de-DE");
      try {
	 reader.parseDallLine("F 2450.500000 MHz; Actual Frequency 2460.000000 MHz");
	 reader.parseDallLine("PWR -3.50 dBm; dBm");
      }
      finally { CultureInfo.CurrentCulture = culture; }
      Assert.Equal(2450.5M, form.CW_panel.freqBox.Requested);
      Assert.Equal(-3.5M, form.powerPanel.RfLevelBox.Requested);
   }

   [Fact]
   public void OutOfRangeRequestIsReportedAndKept() {
      MyComboBox box = mainProgram.mainForm.sweepPanel.triggerModeBox;
      mainProgram.regReader.parseDallLine("TMODE MANUAL");
      mainProgram.regReader.parseDallLine("TMODE SINGLE");	// Not in TmodeList: -1.
      // SINGLE maps to -1, which the Requested setter rejects: it reports the value and keeps the
      // 1 that MANUAL set.
      Assert.Equal(1, box.Requested);
      Assert.Equal("TMODE Value (-1) is out of range.", mainProgram.Status);
   }

   [Fact]
   public void FailedReadKeepsPollingOn() {
      // With no port, DallQuery reads nothing and reports the failure in the status line, but
      // leaves polling allowed.
      mainProgram.regReader.DallQuery();
      Assert.Equal("Registers could not be read", mainProgram.Status);
      Assert.False(mainProgram.suppressTimer);
   }
}
