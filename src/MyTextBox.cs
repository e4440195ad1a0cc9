using System;
using System.Windows.Forms;


/// <summary>
/// Text box for the source name: changed is set on each edit and cleared when the name is sent.
/// </summary>
class MyTextBox: TextBox
{
   public bool	changed;           // Edited since the name was last sent.
   public bool	WriteRegisters;    // Set to false to suppress register writes.
   public string	Requested;         // Name read from the device; used to initialize the panel.

   public MyTextBox(){
      changed = false;
      WriteRegisters = true;
      Requested = null;
   }
}
