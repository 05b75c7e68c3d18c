// Stand-in for the host application's virtual instrument libraries (static text, check button,
// multi-state LED, selection box, display, numeric input, message, push and radio buttons) and
// the OLE font: instruments that keep the properties set on them. Only the members src/ uses.
using System;
using System.Collections.Generic;

namespace InstrumentParts
{
    // Shared pieces of the instruments; each library names its own constants.
    public class Instrument
    {
        public string Name { get; internal set; }
        public int X { get; internal set; }
        public int Y { get; internal set; }
        public int Width { get; internal set; }
        public int Height { get; internal set; }
        public Fill Background { get; } = new Fill();
        public Frame Border { get; } = new Frame();
        public stdole.Font Font { get; } = new stdole.Font();
    }

    public class Control : Instrument
    {
        public Items<Caption> Captions { get; } = new Items<Caption>(1);
        public OperatingElement OpElt { get; } = new OperatingElement();
    }

    public class Items<T> where T : new()
    {
        readonly List<T> items = new List<T>();
        public Items(int count) { for (int i = 0; i < count; i++) Add(); }
        public int Count { get { return items.Count; } }
        public T Item(int index) { return items[index]; }
        public void Add() { items.Add(new T()); }
        public void Remove(int index) { items.RemoveAt(index); }
    }

    public class Fill { public uint Color { get; set; } }

    public class Frame
    {
        public Enum BevelInnerStyle { get; set; }
        public Enum BevelOuterStyle { get; set; }
        public bool Enabled { get; set; }
    }

    public class Side { public int Size { get; set; } }

    // Border sides by name; Item takes a library's BorderTypeConstants.
    public class Sides
    {
        readonly Dictionary<string, Side> sides = new Dictionary<string, Side>();
        public Side Item(Enum type) { return Get(type.ToString()); }
        public Side Left { get { return Get("left"); } }
        public Side Right { get { return Get("right"); } }
        public Side Top { get { return Get("top"); } }
        public Side Bottom { get { return Get("bottom"); } }
        Side Get(string name)
        {
            Side side;
            if (!sides.TryGetValue(name, out side)) sides[name] = side = new Side();
            return side;
        }
    }

    public class Caption
    {
        public string Text { get; set; }
        public bool AutoSizeEnabled { get; set; }
        public stdole.Font Font { get; } = new stdole.Font();
        public Sides Borders { get; } = new Sides();
    }

    public class OperatingElement { public Sides Borders { get; } = new Sides(); }

    public class Format
    {
        public string SourceValue { get; set; }
        public string ConvertedValue { get; set; }
    }

    public class Interval
    {
        public double Min { get; set; }
        public double Max { get; set; }
        public bool MinIncluded { get; set; }
        public bool MaxIncluded { get; set; }
    }
}

namespace stdole
{
    /// <summary>
    /// Only size, bold and italic are kept in this stub, whereas the OLE font also has a name, a
    /// weight, a character set, underline and strikethrough.
    /// </summary>
    public class Font
    {
        public decimal Size { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
    }
}

namespace StaticTextLib
{
    public enum AlignmentHorizontalConstants
    {
        AlignmentHorizontalLeft, AlignmentHorizontalCenter,
        AlignmentLeft = AlignmentHorizontalLeft, centerHorz = AlignmentHorizontalCenter
    }
    public enum AlignmentVerticalConstants { AlignmentVerticalCenter, centerVert = AlignmentVerticalCenter }
    public enum BevelStyleConstants { invisible }

    public class StaticText : InstrumentParts.Instrument
    {
        public AlignmentHorizontalConstants HAlignment { get; set; }
        public AlignmentVerticalConstants VAlignment { get; set; }
        public string Value { get; set; }
        public uint Color { get; set; }
    }
}

namespace CheckButtonLib
{
    public enum BevelStyleConstants { invisible }
    public enum BorderTypeConstants { left }

    public class CheckButton : InstrumentParts.Control { public string Text { get; set; } }
}

namespace MultiStateLEDLib
{
    public enum LEDStyleConstants { invisible }

    public class LEDState : InstrumentParts.Interval { public uint Color { get; set; } }

    public class MultiStateLED : InstrumentParts.Control
    {
        public InstrumentParts.Items<LEDState> LEDStates { get; } = new InstrumentParts.Items<LEDState>(1);
        public LEDStyleConstants LedStyle { get; set; }
        public bool ShowReflection { get; set; }
    }
}

namespace SelectionBoxLib
{
    public enum BevelStyleConstants { invisible }
    public enum BorderTypeConstants { left }

    public class SelectionItem
    {
        public string Text { get; set; }
        public double Value { get; set; }
        public bool Active { get; private set; }
        public void Activate() { Active = true; }
    }

    public class SelectionBox : InstrumentParts.Control
    {
        public double Value { get; set; }
        public bool Enabled { get; set; }
        public InstrumentParts.Items<SelectionItem> Items { get; } = new InstrumentParts.Items<SelectionItem>(0);
    }
}

namespace displayLib
{
    public enum BevelStyleConstants { invisible }

    public class Display : InstrumentParts.Control
    {
        public bool OffSegmentsVisible { get; set; }
        public int DigitCount { get; set; }
        public InstrumentParts.Format Format { get; } = new InstrumentParts.Format();
    }
}

namespace NumericInputLib
{
    public enum BevelStyleConstants { deGuiBorderPropertiesBevelNone }
    public enum BorderTypeConstants { left, deGuiOperationBorderDefinitionOuter }
    public enum RangeCheckModeConstants { min_max, show }

    public class Range
    {
        public RangeCheckModeConstants Mode { get; set; }
        public bool Enabled { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
    }

    public class SpinButton { public double IncrementFixed { get; set; } }

    public class NumericInput : InstrumentParts.Control
    {
        public double Value { get; set; }
        public Range Range { get; } = new Range();
        public SpinButton SpinButton { get; } = new SpinButton();
        public InstrumentParts.Format Format { get; } = new InstrumentParts.Format();
    }
}

namespace MessageLib
{
    public enum BorderTypeConstants { deGuiOperationBorderDefinitionOuter }

    public class Interval : InstrumentParts.Interval { public string Text { get; set; } }

    public class Message : InstrumentParts.Control
    {
        public InstrumentParts.Items<Interval> Intervals { get; } = new InstrumentParts.Items<Interval>(0);
    }
}

namespace pushbuttonLib
{
    public enum BorderTypeConstants { deGuiOperationBorderDefinitionOuter }

    public class Button
    {
        public string Text { get; set; }
        public double Value { get; set; }
    }

    public class Buttons : InstrumentParts.Items<Button>
    {
        public Buttons() : base(2) { }
        public bool AlignVertical { get; set; }
    }

    public class DSIPushButton : InstrumentParts.Control { public Buttons Buttons { get; } = new Buttons(); }

    public class DSIRadioButton : InstrumentParts.Control { public Buttons Buttons { get; } = new Buttons(); }
}
