using System;
using System.Windows.Forms;


/// <summary>
/// Number box whose Requested value is the one read from the device. Setting Value outside
/// Minimum..Maximum throws, so initializeRegisters warns of a value the box can't take.
/// </summary>
class NumberBox: NumericUpDown
{
   public decimal	Requested;   // Used to initialize/restore panels from the device.

   public NumberBox(){
      Margin = Padding.Empty;
      DecimalPlaces = 4;	// MHz to .0001; other units set their own.
      Width = 110;
   }
}
