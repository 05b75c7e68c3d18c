/*
 * Creates single instruments on a layout and wires them to model variables. Each add_ method
 * follows the same order: it adds an instrument of one kind to Layout_Obj.Instruments at the given
 * position and size, registers a connection for it through the connection controller, then fetches
 * the new instrument by the name Add returned and sets its look and behaviour. Input instruments
 * get a two-way connection: Value is refreshed on System:Poll and edits go back through WriteData.
 * Display and message instruments only receive Value. createlayoutname is a separate helper that
 * fills placeholders in a name template.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using Microsoft.ApplicationBlocks.UIProcess;
using Microsoft.Win32;
using DSDocumentManager;
using ErrorModuleSupporter;
using System.Windows;


using SwampAssembly;
using ComponentAssembly;
using BusManagerDynamicalPart;
using DSParAccessAssembly;
using BusMonitorViewHelper;
using TrcParserComponentAssembly;

using DBCHandlerServerAssembly;

using StaticTextLib;
using StringTokenizer;
using InstAutoAssembly;
using CheckButtonLib;
using MultiStateLEDLib;
using SelectionBoxLib;
using displayLib;
using NumericInputLib;
using MessageLib;
using pushbuttonLib;

namespace BusManagerWrapper
{
		internal partial class DsLayoutManager : IDisposable
		{
			
			
			
			
			/// <summary>
			/// Adds a hex number input with range checking switched off, so any entered value is
			/// kept; the starting value is Inst_Min and each spin step is Inst_Stepsize.
			/// </summary>
			protected void add_idinput(DSIConnectionController Inst, Layout Layout_Obj, string SDFFile, string MDLVariable, string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, string Inst_Text, bool Inst_Caption_on_off, double Inst_Min, double Inst_Max, double Inst_Stepsize)
			{
				NumericInput Inst_;
				string NewObjName = "";
				// Add returns the name the instrument was actually created under, and Item below
				// must use that name to fetch it.
				NewObjName =  Layout_Obj.Instruments.Add("Virtual Instruments:NumericInput","NumericInput"+Inst_ID, Inst_X, Inst_Y, Inst_Width, (int) Inst_High);
				// Two-way link: the model variable is polled into Value, and user edits are sent
				// back via WriteData.
				Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "NumericInput" + Inst_ID + ":Value", "", "System:Poll", Layoutname, "NumericInput" + Inst_ID + ":WriteData", "");
				Inst_ = (NumericInput) (Layout_Obj.Instruments.Item(NewObjName));
				Inst_.OpElt.Borders.Item(NumericInputLib.BorderTypeConstants.deGuiOperationBorderDefinitionOuter).Size = 0;
				Inst_.Range.Enabled = false;
				Inst_.Value = Inst_Min;
				Inst_.SpinButton.IncrementFixed = Inst_Stepsize;
				Inst_.Background.Color = Inst_Color;
				// printf-style hex format with a 0x prefix and a minimum width of 4, so 255
				// appears as 0xff.
				Inst_.Format.SourceValue="%#4lx";
				Inst_.Format.ConvertedValue="%#4lx";
				
				// Drops the instrument's caption, so this input shows no label.
				Inst_.Captions.Remove(0);
                
				Inst_.Border.BevelInnerStyle = NumericInputLib.BevelStyleConstants.deGuiBorderPropertiesBevelNone;
				Inst_.Border.BevelOuterStyle = NumericInputLib.BevelStyleConstants.deGuiBorderPropertiesBevelNone;
                
				Inst_=null;
			}
			
			
			
		/// <summary>
		/// Adds a read-only hex display labelled with Inst_Text; it is linked only to Value, so
		/// nothing is written back to the model.
		/// </summary>
		protected void add_bytedisplay(DSIConnectionController Inst, Layout Layout_Obj, string SDFFile, string MDLVariable, string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, string Inst_Text, double Inst_Min, double Inst_Max, double Inst_Stepsize)
		{
			displayLib.Display Inst_;
			string NewObjName = "";
			NewObjName =  Layout_Obj.Instruments.Add("Virtual Instruments:Display","Display"+Inst_ID, Inst_X, Inst_Y, Inst_Width, (int) Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "Display" + Inst_ID + ":Value", "", "System:Poll", "", "", "");
			Inst_ = (displayLib.Display) (Layout_Obj.Instruments.Item(NewObjName));
			
			Inst_.OffSegmentsVisible=false;
			Inst_.Background.Color = Inst_Color;
			Inst_.Captions.Item(0).Text = Inst_Text;

			// Autosize is off so the fixed 8-point caption font and the border sizes set below are
			// kept as given.
			Inst_.Captions.Item(0).AutoSizeEnabled = false;
			((stdole.Font)Inst_.Captions.Item(0).Font).Size=System.Convert.ToDecimal(8);
			Inst_.Captions.Item(0).Borders.Left.Size=0;
			Inst_.Captions.Item(0).Borders.Top.Size=0;
			Inst_.Captions.Item(0).Borders.Bottom.Size=550;
			Inst_.Captions.Item(0).Borders.Right.Size=0;

			Inst_.OpElt.Borders.Right.Size=0;
			Inst_.OpElt.Borders.Top.Size=450;
			Inst_.OpElt.Borders.Bottom.Size=0;
			Inst_.OpElt.Borders.Left.Size=0;

			// Four digits match the width-4 hex format set next.
			Inst_.DigitCount = 4;
				Inst_.Format.SourceValue="%#4lx";
				Inst_.Format.ConvertedValue="%#4lx";
				
				

			
			
			Inst_ = null;
		}
			
		/// <summary>
		/// Adds a hex byte input with a caption and range checking on; the bounds are sorted first
		/// so the range is always Min &lt;= Max.
		/// </summary>
		protected void add_byteinput(DSIConnectionController Inst, Layout Layout_Obj, string SDFFile, string MDLVariable, string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, string Inst_Text, double Inst_Min, double Inst_Max, double Inst_Stepsize )
		{
			NumericInput Inst_;
			string NewObjName = "";
			NewObjName =  Layout_Obj.Instruments.Add("Virtual Instruments:NumericInput","NumericInput"+Inst_ID, Inst_X, Inst_Y, Inst_Width, (int) Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "NumericInput" + Inst_ID + ":Value", "", "System:Poll", Layoutname, "NumericInput" + Inst_ID + ":WriteData", "");
			Inst_ = (NumericInput) (Layout_Obj.Instruments.Item(NewObjName));
			Inst_.OpElt.Borders.Item(NumericInputLib.BorderTypeConstants.deGuiOperationBorderDefinitionOuter).Size = 0;
			Inst_.Range.Enabled = true;
			// Swaps reversed bounds, e.g. Min 255 and Max 0 become Min 0 and Max 255.
			if (Inst_Max<Inst_Min)
			{
				double temp = Inst_Max;
				Inst_Max=Inst_Min;
				Inst_Min=temp;
			}
			Inst_.Range.Max = Inst_Max;
			Inst_.Range.Min = Inst_Min;
	
			Inst_.Captions.Item(0).Text = Inst_Text;
			Inst_.Captions.Item(0).AutoSizeEnabled = false;
			
			((stdole.Font)Inst_.Captions.Item(0).Font).Size=System.Convert.ToDecimal(8);
			Inst_.Captions.Item(0).Borders.Left.Size=0;
			Inst_.Captions.Item(0).Borders.Top.Size=0;
			Inst_.Captions.Item(0).Borders.Bottom.Size=550;
			Inst_.Captions.Item(0).Borders.Right.Size=0;

			Inst_.OpElt.Borders.Right.Size=0;
			Inst_.OpElt.Borders.Top.Size=450;
			Inst_.OpElt.Borders.Bottom.Size=0;
			Inst_.OpElt.Borders.Left.Size=0;

			// Set after the range, so the start value is the lower bound after any swap.
			Inst_.Value = Inst_Min;
			Inst_.SpinButton.IncrementFixed = Inst_Stepsize;
			Inst_.Background.Color = Inst_Color;
			
			Inst_.Format.SourceValue="%#4lx";
			Inst_.Format.ConvertedValue="%#4lx";
  			
					

			
			
			Inst_ = null;
		}
		
		/// <summary>
		/// Adds a message instrument that turns exact values into text. Entry i of Inst_Value is
		/// shown as entry i of Inst_Message. With values {0.0, 1.0} and messages {"OFF", "ON"}, a
		/// value of 1 shows "ON".
		/// </summary>
		protected void add_message(DSIConnectionController Inst, Layout Layout_Obj, string SDFFile, string MDLVariable, string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, ArrayList Inst_Message, ArrayList Inst_Value)
		{
			MessageLib.Message Inst_;
			string NewObjName = "";
			NewObjName = Layout_Obj.Instruments.Add("Virtual Instruments:Message","Message"+Inst_ID, Inst_X, Inst_Y, Inst_Width, (int) Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "Message" + Inst_ID + ":Value", "", "System:Poll", "", "", "");
			Inst_ = (MessageLib.Message) Layout_Obj.Instruments.Item( NewObjName);
			Inst_.Captions.Remove(0);
			Inst_.OpElt.Borders.Item(MessageLib.BorderTypeConstants.deGuiOperationBorderDefinitionOuter).Size = 0;
			Inst_.Background.Color = Inst_Color;
			
			// The loop count comes from Inst_Value, so Inst_Message needs at least as many
			// entries. Entries must be a boxed double and a string, or the casts throw. An empty
			// list adds no intervals.
			for (int i=0;i<Inst_Value.Count;i++)
			{
				
				// Add appends an interval, which is then reached by the loop index i.
				Inst_.Intervals.Add();
				Inst_.Intervals.Item(i).Text = (string) Inst_Message[i];
				Inst_.Intervals.Item(i).Max = (double) Inst_Value[i];
				// Min equals Max with both ends included, so each interval matches only that exact
				// value.
				Inst_.Intervals.Item(i).Min = (double) Inst_Value[i];
				Inst_.Intervals.Item(i).MinIncluded = true;
				Inst_.Intervals.Item(i).MaxIncluded = true;
				
			}
			Inst_=null;


		}
		
		/// <summary>
		/// Adds a two-button radio group laid out horizontally with a two-way connection. mode
		/// picks a pair of labels for the buttons.
		/// </summary>
		protected void add_radiobutton(DSIConnectionController Inst, Layout Layout_Obj, string SDFFile, string MDLVariable, string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, short mode)
		//only two buttons yet
		{
			pushbuttonLib.DSIRadioButton Inst_;
			string NewObjName = "";
			NewObjName = Layout_Obj.Instruments.Add("Virtual Instruments:RadioButton","RadioButton"+Inst_ID, Inst_X, Inst_Y, Inst_Width, (int) Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "RadioButton" + Inst_ID + ":Value", "", "System:Poll", Layoutname, "RadioButton" + Inst_ID + ":WriteData", "");
			Inst_ = (pushbuttonLib.DSIRadioButton) Layout_Obj.Instruments.Item( NewObjName);
			((pushbuttonLib.DSIRadioButton) Inst_).Buttons.AlignVertical = false;
			((pushbuttonLib.DSIRadioButton) Inst_).Captions.Remove(0);
            ((pushbuttonLib.DSIRadioButton) Inst_).Background.Color = Inst_Color;

			// 256 gives OFF/AUTO, 257 gives the calculation pair and 258 gives Calc/Const. Any
			// other mode leaves the buttons' existing texts.
			if (mode==256)
			{
				((pushbuttonLib.DSIRadioButton) Inst_).Buttons.Item(0).Text = "OFF";
				((pushbuttonLib.DSIRadioButton) Inst_).Buttons.Item(1).Text = "AUTO";
				mode=0;
			}
			if (mode==257)
			{
				((pushbuttonLib.DSIRadioButton) Inst_).Buttons.Item(0).Text = "with calculation";
				((pushbuttonLib.DSIRadioButton) Inst_).Buttons.Item(1).Text = "without calculation";
				mode=0;
			}
			if (mode==258)
			{
				((pushbuttonLib.DSIRadioButton) Inst_).Buttons.Item(0).Text = "Calc";
				((pushbuttonLib.DSIRadioButton) Inst_).Buttons.Item(1).Text = "Const";
				mode=0;
			}
			Inst_ = null;
			
		}
		/// <summary>
		/// Adds a push button with a two-way connection. The caption and the second button are
		/// removed, leaving one button labelled Inst_Text.
		/// </summary>
		protected void add_pushbutton(DSIConnectionController Inst, Layout Layout_Obj, string SDFFile, string MDLVariable, string Layoutname, short Inst_X, short Inst_Y, short Inst_Width, short Inst_High, uint Inst_Color, string Inst_ID, string Inst_Text)
		{
			pushbuttonLib.DSIPushButton Inst_;
			string NewObjName = "";
			NewObjName = Layout_Obj.Instruments.Add("Virtual Instruments:PushButton","PushButton"+Inst_ID, Inst_X, Inst_Y, Inst_Width, (int) Inst_High);
			Inst.AddConnection(SDFFile, MDLVariable, Layoutname, "PushButton" + Inst_ID + ":Value", "", "System:Poll", Layoutname, "PushButton" + Inst_ID + ":WriteData", "");
			Inst_ = (pushbuttonLib.DSIPushButton) Layout_Obj.Instruments.Item( NewObjName);
			Inst_.Captions.Remove(0);
			// Removes the button at index 1, so index 0 is the only one left for the settings
			// below.
			Inst_.Buttons.Remove(1);
			Inst_.OpElt.Borders.Item(pushbuttonLib.BorderTypeConstants.deGuiOperationBorderDefinitionOuter).Size = 0;
			
			
			Inst_.Buttons.Item(0).Text = Inst_Text;
			// The remaining button's Value is set to 1.
			Inst_.Buttons.Item(0).Value = 1;
			Inst_=null;
		}
			
			//HELPER METHODS
		public string createlayoutname(string NAME, string ECU, string Controller, string MsgName, string CAN, string MsgID, string SrcAdress, string DestAdress)
		{
			// Lower-casing first lets placeholders match whatever their case in the template,
			// since Replace is case-sensitive. For example, "%ECU_%CAN" becomes "%ecu_%can".
			NAME = NAME.ToLower();
			// Continuing the example with ECU "Eng" and CAN "1", the template becomes "Eng_1".
			NAME = NAME.Replace("%ecu",ECU);
			NAME = NAME.Replace("%can",CAN);
			NAME = NAME.Replace("%controller",Controller);
			NAME = NAME.Replace("%msgname",MsgName);
			NAME = NAME.Replace("%msgid",MsgID);
			NAME = NAME.Replace("%src",SrcAdress);
			NAME = NAME.Replace("%dest",DestAdress);

			// Lower-cases the substituted values too, so "Eng_1" is returned as "eng_1".
			NAME = NAME.ToLower();
			
			return NAME;
		}

	}
}
