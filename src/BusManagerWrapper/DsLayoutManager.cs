/*
 * Builds virtual instrument widgets on a layout and binds each one to a model variable through a
 * connection controller. The constructor resolves that controller in three chained steps:
 * application, then component, then interface, then its DataKernel. Every add_ method follows one
 * pattern. It adds an instrument whose name is a type prefix plus Inst_ID, registers a connection
 * that polls the variable into the instrument's Value, and, for input widgets, also writes user
 * changes back through WriteData. It then fetches the instrument by the returned name and styles
 * it. Dispose and the finalizer release the three COM references the constructor obtained.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Windows.Forms;
using ErrorModuleSupporter;
using SwampAssembly;
using TrcParserComponentAssembly;
using InstAutoAssembly;
using StaticTextLib;
using MultiStateLEDLib;
using displayLib;
using SelectionBoxLib;
using CheckButtonLib;
using NumericInputLib;

namespace BusManagerWrapper
{
	internal partial class DsLayoutManager : IDisposable
	{
		private IBusManagerWrapper m_BusManagerWrapper;
		private _Application m_Application;

		private DSIComponent dsicomponent;
		private Instrumentation instrumentation;
		private DSIConnectionController Inst;

		private IErrorModuleSupporter  m_ErrorModuleSupporter;

		private const short maxLayoutHigh              = 700;
		private const short maxLayoutWidth             = 900;
		/// <summary>
		/// Colors are packed as 0x00 followed by three byte channels; Crcinstcolor is the text
		/// color applied when add_statictext is called with bHasWhiteColor set.
		/// </summary>
		private const uint  Instrumentcolor            = 0x00AAAAAA;
		private const uint  Layoutcolor                = 0x00C0C0C0;
		private const uint  Motorolacolor              = 0x0080FF80;
		private const uint  Intelcolor                 = 0x00FF8080;
		private const uint  Modecolor                  = 0x00C08080;
		private const uint  Crcinstcolor               = 0x00FFFFFF;

		short firstEnableColumnWidth;
		short enableLayoutWidth;
		bool isfirstColumnAdded;

		/// <summary>
		/// Releases the COM objects in reverse order of acquisition, so the controller goes before
		/// the interface it came from, and the component goes last.
		/// </summary>
		public void Dispose()
		{
			if(Inst != null && Marshal.IsComObject(Inst))
			{
				Marshal.ReleaseComObject(Inst);
			}

			if(instrumentation != null && Marshal.IsComObject(instrumentation))
			{
				Marshal.ReleaseComObject(instrumentation);
			}

			if(dsicomponent != null && Marshal.IsComObject(dsicomponent))
			{
				Marshal.ReleaseComObject(dsicomponent);
			}

			// Forces a collection so runtime callable wrappers still reachable only through
			// finalizable objects get cleaned up promptly.
			System.GC.Collect();
		}

		/// <summary>
		/// Performs the same releases as Dispose and also nulls each field after release.
		/// </summary>
		~DsLayoutManager()
		{
			if(Inst != null && Marshal.IsComObject(Inst))
			{
				Marshal.ReleaseComObject(Inst);
				Inst = null;
			}

			if(instrumentation != null && Marshal.IsComObject(instrumentation))
			{
				Marshal.ReleaseComObject(instrumentation);
				instrumentation = null;
			}

			if(dsicomponent != null && Marshal.IsComObject(dsicomponent))
			{
				Marshal.ReleaseComObject(dsicomponent);
				dsicomponent = null;
			}

			System.GC.Collect();
		}

		/// <summary>
		/// Each cast throws InvalidCastException if the returned object does not implement the
		/// expected interface. Each step needs the result of the previous one, so the three lines
		/// must stay in this order.
		/// </summary>
		public DsLayoutManager(IBusManagerWrapper objBusManagerWrapper,
			SwampAssembly._Application theApplication,
			ErrorModuleSupporter.IErrorModuleSupporter AErrorModuleSupporter)
		{
			m_Application = theApplication;
			m_BusManagerWrapper = objBusManagerWrapper;

			m_ErrorModuleSupporter   = AErrorModuleSupporter;

			dsicomponent = (DSIComponent) m_Application.get_GetComponent("Instrumentation.Component");
			instrumentation = (Instrumentation)dsicomponent.GetComponentInterfaceByString("{E9014B14-91C0-11D3-9BB5-00104B6A208F}");
			Inst = (DSIConnectionController) instrumentation.DataKernel;
		}

		/// <summary>
		/// Adds a bold, centered static label; Inst_Style is applied as the font size. Inst is not
		/// used here, so no connection is made.
		/// </summary>
		protected void add_statictext(DSIConnectionController Inst, Layout Layout_Obj, short Inst_X, short Inst_Y, short
			Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, string Inst_Text, uint Inst_Style)
		{
			String Inst_Name="";
			StaticText SText;
			// Add returns the name actually assigned, and that name, not the requested one, is
			// used for the lookup below.
			Inst_Name = Layout_Obj.Instruments.Add("Virtual Instruments:StaticText", "Text"+
				Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			SText = (StaticText) Layout_Obj.Instruments.Item(Inst_Name);
			SText.HAlignment = AlignmentHorizontalConstants.centerHorz;
			SText.VAlignment = AlignmentVerticalConstants.centerVert;
			SText.Value = Inst_Text;
			SText.Font.Bold = true;
			SText.Font.Size = Inst_Style;
			SText.Background.Color = Inst_Color;
			SText = null;
		}

		/// <summary>
		/// Adds a static label whose weight and alignment come from the caller, with both bevels
		/// hidden for a flat look.
		/// </summary>
		protected void add_statictext(DSIConnectionController Inst, Layout Layout_Obj, short Inst_X, short Inst_Y, short
			Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, string Inst_Text, uint Inst_Style, bool bBoldStatus, bool bHasWhiteColor, AlignmentHorizontalConstants hAlign, 
			AlignmentVerticalConstants vAlign)
		{
			String Inst_Name="";
			StaticText SText;
			Inst_Name = Layout_Obj.Instruments.Add("Virtual Instruments:StaticText", "Text"+
				Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			SText = (StaticText) Layout_Obj.Instruments.Item(Inst_Name);
			SText.HAlignment = hAlign;
			SText.VAlignment = vAlign;
			SText.Value = Inst_Text;
			// The exact text "Unspecified" is set in italics, in addition to whatever bold setting
			// follows.
			if(Inst_Text == "Unspecified")
			{
				SText.Font.Italic = true;
			}
			SText.Font.Bold = bBoldStatus;
			SText.Font.Size = Inst_Style;

			if(bHasWhiteColor)
			{
				SText.Color = Crcinstcolor;
			}
			SText.Background.Color = Inst_Color;
			SText.Border.BevelInnerStyle = StaticTextLib.BevelStyleConstants.invisible;
			SText.Border.BevelOuterStyle = StaticTextLib.BevelStyleConstants.invisible;
			SText = null;
		}

		/// <summary>
		/// Adds a check button bound both ways: the variable is polled into Value and user toggles
		/// are written back through WriteData.
		/// </summary>
		protected void add_checkbutton(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, string Inst_Text, uint Inst_Style, bool Inst_Bold_Check)
		{
			String Inst_Name = "";
			CheckButton CButton;
			Inst_Name = Layout_Obj.Instruments.Add("Virtual Instruments:CheckButton", "CheckButton"+
				Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			// The connection names the instrument as "CheckButton"+Inst_ID directly, so it matches
			// only if Add kept the requested name.
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "CheckButton"+Inst_ID+":Value", "",
				"System:Poll", Layoutname, "CheckButton"+ Inst_ID +":WriteData", "");
			CButton = (CheckButton) Layout_Obj.Instruments.Item(Inst_Name);
			// Removes the default caption and zeroes the left border, so the button text set next
			// is the only label.
			CButton.Captions.Remove(0);
			CButton.OpElt.Borders.Item(CheckButtonLib.BorderTypeConstants.left).Size = 0;
			CButton.Text = Inst_Text;
			CButton.Background.Color = Inst_Color;
			CButton = null;
		}

		/// <summary>
		/// Same as the overload above, but without a style argument, and with both bevels hidden.
		/// </summary>
		protected void add_checkbutton(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, string Inst_Text, bool Inst_Bold_Check)
		{
			String Inst_Name = "";
			CheckButton CButton;
			Inst_Name = Layout_Obj.Instruments.Add("Virtual Instruments:CheckButton", "CheckButton"+
				Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "CheckButton"+Inst_ID+":Value", "",
				"System:Poll", Layoutname, "CheckButton"+ Inst_ID +":WriteData", "");
			CButton = (CheckButton) Layout_Obj.Instruments.Item(Inst_Name);
			CButton.Captions.Remove(0);
			CButton.OpElt.Borders.Item(CheckButtonLib.BorderTypeConstants.left).Size = 0;
			CButton.Text = Inst_Text;
			CButton.Background.Color = Inst_Color;

			CButton.Border.BevelOuterStyle = CheckButtonLib.BevelStyleConstants.invisible;
			CButton.Border.BevelInnerStyle = CheckButtonLib.BevelStyleConstants.invisible;
			CButton = null;
		}
		/// <summary>
		/// Adds a read-only LED whose states split the value axis around the single threshold
		/// Inst_Activ. Mode selects both the color set and the caption styling.
		/// </summary>
		protected void add_multistateled(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, int Inst_Activ, uint Mode,string Text)
		{
			
			String Inst_Name = "";
			MultiStateLED MLED;
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:MultiStateLED", "MultistateLED"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.
				AddConnection(SDFFile, MDLVariable, Layoutname, "MultistateLED"+Inst_ID+":Value", "", "System:Poll", "", "", "");
			MLED = (MultiStateLED) Layout_Obj.Instruments.Item(Inst_Name);
			// Values holds only Inst_Activ, so the loop runs exactly once and builds two states
			// before the closing state below.
			int[] Values = new int[]{Inst_Activ};
			int Size = Values.GetLength(0);
			// Outer bounds of the covered range. With Inst_Activ = 1, the states become
			// (-10000000, 1) exclusive, exactly [1, 1], then (1, 10000000] with the upper bound
			// included.
			long Old = -10000000;
			long New =  10000000;
			int x =0;
			int i=0;

			for (i=0; i<Size; i++)
			{
				// Item(0) is written before any Add, so the collection is expected to start with
				// one state already in place.
				MLED.LEDStates.Item(x).Min      = (double) Old;
				MLED.LEDStates.Item(x).Max      = (double) Values[i];
				MLED.LEDStates.Item(x).MinIncluded  = false;
				MLED.LEDStates.Item(x).MaxIncluded  = false;
				// Colors depend on Mode: 0 and 2 each have their own set, and any other Mode
				// value, including 1 and 3 or higher, falls to the else set.
				if (Mode == 0) {
					MLED.LEDStates.Item(x).Color    = 0x00000000;
				}
				else 
					if (Mode == 2) {
					MLED.LEDStates.Item(x).Color    = 0x000000FF;
				}
				else
				{
					MLED.LEDStates.Item(x).Color    = 0x008080C0;
				}
			

				// Appends the slot that the following Item(x) write fills; x always points at the
				// next state to configure.
				MLED.LEDStates.Add(); 

				x++;

				// Min and Max are equal and both included, so this state matches only when the
				// value equals Inst_Activ exactly.
				MLED.LEDStates.Item(x).Min      = (double) Values[i];
				MLED.LEDStates.Item(x).Max      = (double) Values[i];
				MLED.LEDStates.Item(x).MinIncluded  = true;
				MLED.LEDStates.Item(x).MaxIncluded  = true;
				if (Mode == 0) {
					MLED.LEDStates.Item(x).Color    = 0x000000FF;
				}
				 else
					 if (Mode == 2) {
					MLED.LEDStates.Item(x).Color    = 0x0000FF00;
				}
				else
				{
					MLED.LEDStates.Item(x).Color    = 0x0080C080;
				}

				x++;

				Old = Values[i];

				MLED.LEDStates.Add();
			}

			// The last state opens just above the threshold (MinIncluded false) and includes the
			// upper bound.
			MLED.LEDStates.Item(x).Min     = (double)Old;
			MLED.LEDStates.Item(x).Max     = (double) New;
			MLED.LEDStates.Item(x).MinIncluded = false;
			MLED.LEDStates.Item(x).MaxIncluded = true;
			if (Mode == 0) {
				MLED.LEDStates.Item(x).Color   = 0x00000000;
			}
			 else 
				 if (Mode == 2) {
				MLED.LEDStates.Item(x).Color   = 0x000000FF;
			}
			else
			{
				MLED.LEDStates.Item(x).Color   = 0x008080C0;
			}

			MLED.LEDStates.Add();
			// Mode 0 removes the caption and pads the LED sideways. Mode 2 or higher turns the
			// caption into a fixed bold text label and hides the LED glyph, so the colored
			// background and text carry the state. Mode 1 matches neither branch and keeps the
			// default caption.
			if(Mode == 0){
				MLED.Captions.Remove(0);
				MLED.OpElt.Borders.Left.Size = 200;
				MLED.OpElt.Borders.Right.Size = 200;
			     }
			else if (Mode >= 2)
				{
					MLED.Captions.Item(0).AutoSizeEnabled = false;
					MLED.Captions.Item(0).Text= Text;
					MLED.Border.Enabled= false;

					MLED.Captions.Item(0).Font.Size= 10;
					MLED.Captions.Item(0).Font.Bold = true;

					MLED.OpElt.Borders.Left.Size= 0;
					MLED.OpElt.Borders.Right.Size= 0;

					MLED.Captions.Item(0).Borders.Bottom.Size= 0;
					MLED.Captions.Item(0).Borders.Top.Size= 0;

					MLED.Captions.Item(0).Borders.Left.Size= 0;
					MLED.Captions.Item(0).Borders.Right.Size= 0;

					MLED.LedStyle= LEDStyleConstants.invisible;
					MLED.ShowReflection= false;
				}
			MLED.OpElt.Borders.Top.Size = 0;
			MLED.OpElt.Borders.Bottom.Size = 0;

			MLED.Background.Color = Inst_Color;
			MLED = null;
		}



		/// <summary>
		/// Adds a selection box bound both ways. Items are created one per entry of Inst_Value,
		/// with texts taken from Inst_Message at the same index. Inst_Message must therefore have
		/// at least Inst_Value.Count entries, or the lookup throws.
		/// </summary>
		protected void add_selectionbox(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, System.Collections.ArrayList Inst_Message,System.Collections.ArrayList Inst_Value)
		{
			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add("Virtual Instruments:SelectionBox", "SelectionBox"+
				Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "SelectionBox"+Inst_ID+":Value", "",
				"System:Poll",Layoutname,"SelectionBox"+Inst_ID+":WriteData","");
			SelectionBox SBox = (SelectionBox) Layout_Obj.Instruments.Item(Inst_Name);
			SBox.Captions.Remove(0);
			SBox.OpElt.Borders.Item(SelectionBoxLib.BorderTypeConstants.left).Size = 0;
			// Value starts at 0 before any items exist, independent of which item values are
			// supplied.
			SBox.Value = 0;
			int Size = Inst_Value.Count;

			for ( int i = 0; i < Size; i++)
			{
				SBox.Items.Add();
				SBox.Items.Item(i).Text  =    (String) Inst_Message[i];
				// An unboxing cast: it throws InvalidCastException unless the element is a boxed
				// double, so a boxed int fails here.
				SBox.Items.Item(i).Value =    (double) Inst_Value[i];
			}
			SBox = null;
		}

		/// <summary>
		/// Same as the overload above, with hidden bevels, an explicit enabled state, and Convert
		/// calls in place of casts.
		/// </summary>
		protected void add_selectionbox(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, System.Collections.ArrayList Inst_Message,System.Collections.ArrayList Inst_Value, bool bEnableStatus)
		{
			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add("Virtual Instruments:SelectionBox", "SelectionBox"+
				Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "SelectionBox"+Inst_ID+":Value", "",
				"System:Poll",Layoutname,"SelectionBox"+Inst_ID+":WriteData","");
			SelectionBox SBox = (SelectionBox) Layout_Obj.Instruments.Item(Inst_Name);
			SBox.Captions.Remove(0);
			SBox.OpElt.Borders.Item(SelectionBoxLib.BorderTypeConstants.left).Size = 0;
			SBox.Border.BevelInnerStyle = SelectionBoxLib.BevelStyleConstants.invisible;
			SBox.Border.BevelOuterStyle = SelectionBoxLib.BevelStyleConstants.invisible;
			SBox.Value = 0;
			int Size = Inst_Value.Count;

			for ( int i = 0; i < Size; i++)
			{
				SBox.Items.Add();
				SBox.Items.Item(i).Text  =    Convert.ToString(Inst_Message[i]);
				SBox.Items.Item(i).Value =    Convert.ToDouble(Inst_Value[i]);
				SBox.Items.Item(i).Activate();
			}
			// Enabled is applied after the items are filled and activated, so a disabled box still
			// lists them.
			SBox.Enabled = bEnableStatus;
			SBox = null;
		}

		/// <summary>
		/// Adds a read-only display with a caption, connected by poll only, with no WriteData
		/// target.
		/// </summary>
		protected void add_display(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, string Inst_Text, double Inst_Min, double Inst_Max, double Inst_Stepsize, int LimitsOn)
		{
			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:Display", "Display"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable,Layoutname, "Display"+Inst_ID+":Value", "", "System:Poll", "", "", "");
			Display Display = (Display) Layout_Obj.Instruments.Item(Inst_Name);
			Display.OffSegmentsVisible = false;
			Display.Background.Color = Inst_Color;
			Display.Captions.Item(0).Text = (String) Inst_Text;
			Display.Captions.Item(0).AutoSizeEnabled = false;
			Display.Captions.Item(0).Font.Size = 8;
			// Only the caption's left border and the value element's right border keep nonzero
			// sizes; all other borders are zeroed so caption and value sit flush.
			Display.Captions.Item(0).Borders.Left.Size = 520;
			Display.Captions.Item(0).Borders.Top.Size = 0;
			Display.Captions.Item(0).Borders.Bottom.Size = 0;
			Display.Captions.Item(0).Borders.Right.Size = 0;
			Display.OpElt.Borders.Right.Size = 480;
			Display.OpElt.Borders.Top.Size = 0;
			Display.OpElt.Borders.Bottom.Size = 0;
			Display.OpElt.Borders.Left.Size = 0;
			Display = null;
		}

		/// <summary>
		/// Read-only display with a small caption; unlike the overload above, it hides the bevels
		/// instead of adjusting the border sizes.
		/// </summary>
		protected void add_display(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, string Inst_Text, double Inst_Min, double Inst_Max, double Inst_Stepsize)
		{
			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:Display", "Display"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable,Layoutname, "Display"+Inst_ID+":Value", "", "System:Poll", "", "", "");
			Display Display = (Display) Layout_Obj.Instruments.Item(Inst_Name);
			Display.OffSegmentsVisible = false;

			Display.Background.Color = Inst_Color;
			Display.Captions.Item(0).Text = (String) Inst_Text;
			Display.Captions.Item(0).AutoSizeEnabled = false;
			Display.Captions.Item(0).Font.Size = 8;

			Display.Border.BevelInnerStyle = displayLib.BevelStyleConstants.invisible;
			Display.Border.BevelOuterStyle = displayLib.BevelStyleConstants.invisible;
			Display = null;
		}

		/// <summary>
		/// Like add_display with LimitsOn, but it sets the instrument font rather than the caption
		/// font and shows the value in hex.
		/// </summary>
		protected void add_iddisplay(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID, string Inst_Text, double Inst_Min, double Inst_Max, double Inst_Stepsize, int LimitsOn)
		{
			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:Display", "Display"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable,Layoutname, "Display"+Inst_ID+":Value", "", "System:Poll", "", "", "");
			Display Display = (Display) Layout_Obj.Instruments.Item(Inst_Name);
			Display.OffSegmentsVisible = false;
			Display.Background.Color = Inst_Color;
			Display.Captions.Item(0).Text = (String) Inst_Text;
			Display.Captions.Item(0).AutoSizeEnabled = false;
			Display.Font.Size =8;
			Display.Captions.Item(0).Borders.Left.Size = 520;
			Display.Captions.Item(0).Borders.Top.Size = 0;
			Display.Captions.Item(0).Borders.Bottom.Size = 0;
			Display.Captions.Item(0).Borders.Right.Size = 0;
			Display.OpElt.Borders.Right.Size = 480;
			Display.OpElt.Borders.Top.Size = 0;
			Display.OpElt.Borders.Bottom.Size = 0;
			Display.OpElt.Borders.Left.Size = 0;
			// printf-style format: hexadecimal on a long with a 0x prefix and a minimum width of
			// 4, applied to both the raw and converted value.
			Display.Format.SourceValue = "%#4lx";
			Display.Format.ConvertedValue = "%#4lx";

			Display = null;
		}

		/// <summary>
		/// Adds an editable numeric input bound both ways. LimitsOn picks the range-check mode: 1
		/// gives min_max, any other positive value gives show, and zero or negative leaves the mode
		/// unchanged.
		/// </summary>
		protected void add_numericinput(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID,  string Inst_Text, bool Inst_Caption_on_off, double Inst_Min, double Inst_Max, double Inst_Stepsize, int LimitsOn)
		{

			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:NumericInput", "NumericInput"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);

			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "NumericInput"+Inst_ID+":Value", "",
				"System:Poll", Layoutname, "NumericInput"+Inst_ID+":WriteData", "");
			
			NumericInput NumericInput = (NumericInput) Layout_Obj.Instruments.Item(Inst_Name);
			NumericInput.OpElt.Borders.Item(NumericInputLib.BorderTypeConstants.left).Size = 0;

			if (LimitsOn > 0)
			{
				if (LimitsOn == 1)
				{
					NumericInput.Range.Mode = RangeCheckModeConstants.min_max;
				}
				else
				{
					NumericInput.Range.Mode = RangeCheckModeConstants.show;
				}
			}

			// Reversed limits are swapped: Min 10 and Max 0 become Min 0 and Max 10, and the
			// initial Value is then 0.
			if ( Inst_Max < Inst_Min )
			{
				double temp = Inst_Max;
				Inst_Max    = Inst_Min;
				Inst_Min    = temp;
			}

			// Max is set before Min, and Value is set last so that it starts at the lower bound of
			// the range just set.
			NumericInput.Range.Max = Inst_Max;
			NumericInput.Range.Min = Inst_Min;
			NumericInput.Value     = Inst_Min;

			NumericInput.SpinButton.IncrementFixed = Inst_Stepsize;
			NumericInput.Background.Color = Inst_Color;
			NumericInput.Captions.Remove(0);
			NumericInput = null;
		}

		/// <summary>
		/// Numeric input with range checking always enabled and no swap of reversed limits; it
		/// shows whole numbers only.
		/// </summary>
		protected void add_intnumericinput(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID,  string Inst_Text, bool Inst_Caption_on_off, double Inst_Min, double Inst_Max, double Inst_Stepsize, int LimitsOn)
		{

			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:NumericInput", "NumericInput"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);

			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "NumericInput"+Inst_ID+":Value", "",
				"System:Poll", Layoutname, "NumericInput"+Inst_ID+":WriteData", "");

			NumericInput NumericInput = (NumericInput) Layout_Obj.Instruments.Item(Inst_Name);
			NumericInput.OpElt.Borders.Item(NumericInputLib.BorderTypeConstants.left).Size = 0;

			NumericInput.Range.Enabled = true;
			NumericInput.Range.Max = Inst_Max;
			NumericInput.Range.Min = Inst_Min;
			NumericInput.Value     = Inst_Min;
			NumericInput.SpinButton.IncrementFixed = Inst_Stepsize;
			NumericInput.Background.Color = Inst_Color;
			NumericInput.Captions.Remove(0);
			// printf-style format with zero decimal places, so 2.7 is displayed rounded to a whole
			// number.
			NumericInput.Format.ConvertedValue= "%3.f";
			NumericInput = null;
		}

		/// <summary>
		/// Numeric input with range checking disabled, edited and shown in hex. Inst_Max is not
		/// applied, and Inst_Min serves only as the starting value.
		/// </summary>
		protected void add_idinput(DSIConnectionController Inst, Layout Layout_Obj, string  SDFFile, string MDLVariable,
			string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color,
			string Inst_ID,  string Inst_Text, bool Inst_Caption_on_off, double Inst_Min, double Inst_Max, double Inst_Stepsize, int LimitsOn)
		{

			String Inst_Name = "";
			Inst_Name = Layout_Obj.Instruments.Add
				("Virtual Instruments:NumericInput", "NumericInput"+Inst_ID, Inst_X, Inst_Y, Inst_Width, Inst_High);

			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "NumericInput"+Inst_ID+":Value", "",
				"System:Poll", Layoutname, "NumericInput"+Inst_ID+":WriteData", "");

			NumericInput NumericInput = (NumericInput) Layout_Obj.Instruments.Item(Inst_Name);
			NumericInput.OpElt.Borders.Item(NumericInputLib.BorderTypeConstants.left).Size = 0;

			NumericInput.Range.Enabled = false;
			NumericInput.Value     = Inst_Min;
			NumericInput.SpinButton.IncrementFixed = Inst_Stepsize;
			NumericInput.Background.Color = Inst_Color;
			// Uses the same hex format as add_iddisplay, so the input and its display show values
			// identically.
			NumericInput.Format.SourceValue = "%#4lx";
			NumericInput.Format.ConvertedValue = "%#4lx";
			NumericInput.Captions.Remove(0);
			NumericInput = null;
		}
	}
}
