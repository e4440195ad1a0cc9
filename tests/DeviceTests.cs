/*
 * Drives the main program through its form panels, either against the scripted device behind a
 * pseudo-terminal or in debug mode with no port, and checks what the panels and mainProgram.Status
 * show. Each device test wraps its work in a StandIn, whose disposal closes the serial port and
 * kills socat before the next test starts the program again. In debug mode the tests expect Status
 * to hold the text of the command a change would send, which shows whether anything was sent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

/// <summary>
/// The program against the device stand-in, and the settings file.
/// </summary>
public class DeviceTests
{
   [Fact]
   public void StartReadsDeviceStateIntoPanels() {
      using (StandIn standIn = new StandIn()) {
	 MainForm form = mainProgram.mainForm;
	 Assert.Equal("Synth", form.CW_panel.nameBox.Text);
	 Assert.Equal(2440M, form.CW_panel.freqBox.Value);
	 Assert.Equal("2440.000000 MHz", form.CW_panel.freqActual.Text);
	 Assert.Equal(2800M, form.sweepPanel.sweepStopBox.Value);
	 Assert.Equal("AUTO", form.sweepPanel.triggerModeActual.Text);
	 Assert.Equal(1, form.powerPanel.powerBtn.Value);
	 Assert.Equal(10M, form.refPanel.refFreqBox.Value);
	 Assert.Equal("CW", form.modePanel.modeBox.Text);
	 Assert.Equal(2710M, form.listPanel.freqBox[31].Value);
	 Assert.Equal("Locked", form.lockLine.Items[1].Text);
	 Assert.Equal("", mainProgram.Status);	// No error, nothing sent back.
      }
   }

   [Fact]
   public void SilentPortStartsInDebugMode() {
      // sleep behind the port never replies, so reading the registers fails and the program is
      // expected to carry on in debug mode with the port closed.
      using (StandIn standIn = new StandIn("sleep 30")) {
	 Assert.False(mainProgram.sp.IsOpen);
	 Assert.Equal("Registers could not be read", mainProgram.Status);
	 // The change is not sent to a device, so Status shows the command text instead.
	 mainProgram.mainForm.CW_panel.freqStepBox.Value = 0.5M;
	 Assert.Equal("FSTEP 0.5 M", mainProgram.Status);
      }
   }

   [Fact]
   public void ChangedValuesAreReadBack() {
      using (StandIn standIn = new StandIn()) {
	 MainForm form = mainProgram.mainForm;
	 form.CW_panel.offsetBox.Value = -5M;
	 // The actual frequency reads back as the set frequency plus the offset: 2440 + (-5) = 2435.
	 Assert.Equal("2435.000000 MHz", form.CW_panel.freqActual.Text);
	 form.powerPanel.powerBtn.Value = 0;
	 Assert.Equal("0", form.powerPanel.powerOnActual.Text);
	 form.sweepPanel.startSweepBtn.Value = 1;
	 Assert.Equal("RUN", form.sweepPanel.sweepRunningActual.Text);
	 // Index 1 of the mode list is expected to be SWEEP.
	 DebugModeTests.pick(form.modePanel.modeBox, 1);
	 Assert.Equal("SWEEP", form.modePanel.modeActual.Text);

	 form.listPanel.freqBox[2].Value = 2500M;
	 // The -5 MHz offset set above also applies to list entries: 2500 shows as 2495.
	 Assert.Equal("2495.000000 MHz", form.listPanel.freqActual[2].Text);
	 mainProgram.regReader.ListQuery();	// The device kept the entry.
	 Assert.Equal(2500M, form.listPanel.freqBox[2].Value);
      }
   }

   [Fact]
   public void TimerPollsStatusIntoStatusLine() {
      using (StandIn standIn = new StandIn()) {
	 // waitFor pumps messages for up to three seconds, so the polling timer gets a chance to fire.
	 Assert.True(StandIn.waitFor(() => mainProgram.Status.StartsWith("STATUS LOCKED")));
	 Assert.Equal(mainProgram.Status, mainProgram.mainForm.statusLine.Text);
	 // Turning power off is expected to drop the lock, which the next poll reports as UNLOCKED.
	 mainProgram.mainForm.powerPanel.powerBtn.Value = 0;
	 Assert.True(StandIn.waitFor(() => mainProgram.Status.StartsWith("STATUS UNLOCKED")));
	 Assert.Equal("Not Locked", mainProgram.mainForm.lockLine.Items[1].Text);
      }
   }

   [Fact]
   public void ConsoleSendsLineAndShowsReplyOnTop() {
      using (StandIn standIn = new StandIn()) {
	 ConversationPanel console = mainProgram.mainForm.conversationPanel;
	 foreach (string line in new string[] { "OFFSET", "Freq" }) {
	    console.inputBox.Text = line;
	    // OnValidated is protected, so reflection raises Validated as leaving the box would, and
	    // that sends the line.
	    typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance)
	       .Invoke(console.inputBox, new object[] { EventArgs.Empty });
	 }
	 // Freq was sent after OFFSET, yet its exchange comes first, so newer replies go above older
	 // ones.
	 Assert.StartsWith("Freq\r\nF 2440.000000 MHz", console.Controls[1].Text);
	 Assert.Contains("OFFSET 0.000000 MHz", console.Controls[1].Text);
	 Assert.DoesNotMatch("[^\r]\n", console.Controls[1].Text);	// A text box breaks lines at CR LF.
	 Assert.Equal("", console.inputBox.Text);
      }
   }

   [Fact]
   public void SavedSettingsOpenBackIntoPanels() {
      // startDebug passes no port, so the program runs without a device.
      StandIn.startDebug();
      MainForm form = mainProgram.mainForm;
      string file = Path.GetTempFileName();
      form.CW_panel.freqBox.Value = 2450M;
      form.sweepPanel.sweepStepBox.Value = 0.5M;
      form.powerPanel.RfEnable.Value = 1;
      DebugModeTests.pick(form.refPanel.refSourceBox, 1);
      DebugModeTests.pick(form.modePanel.modeBox, 2);
      DebugModeTests.pick(form.CW_panel.spurModeBox, 1);
      form.listPanel.levelBox[4].Value = -7M;
      form.saveSettings(file);

      // Restarting gives a fresh form, so the values checked below can only come from the file.
      StandIn.startDebug();
      form = mainProgram.mainForm;
      form.openSettings(file);
      Assert.Equal("", mainProgram.Status);	// Nothing sent.
      Assert.Equal(2450M, form.CW_panel.freqBox.Value);
      Assert.Equal(0.5M, form.sweepPanel.sweepStepBox.Value);
      Assert.Equal(1, form.powerPanel.RfEnable.Value);
      Assert.Equal(1, form.refPanel.refSourceBox.SelectedIndex);
      Assert.Equal(2, form.modePanel.modeBox.SelectedIndex);
      Assert.Equal(-7M, form.listPanel.levelBox[4].Value);
      Assert.Equal(1, form.CW_panel.spurModeBox.SelectedIndex);

      // A file whose index is out of range is refused, and later changes are still sent.
      File.WriteAllText(file, File.ReadAllText(file).Replace("<SpurMode>1<", "<SpurMode>9<"));
      // 9 lies beyond the spur mode list, so setting the index is expected to throw an
      // ArgumentException.
      Assert.ThrowsAny<ArgumentException>(() => form.openSettings(file));
      form.CW_panel.freqBox.Value = 2460M;
      // Status shows the command, so the refused file left sending switched on.
      Assert.Equal("Freq 2460 M", mainProgram.Status);
      File.Delete(file);
   }
}
