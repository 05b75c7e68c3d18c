using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace BusManagerWrapper.UserControls
{
    public class eGridView : DataGridView
    {
        public eGridView()
        {

        }
    }

    /// <summary>
    /// Column whose cells are all eDataGridViewProgressBarCell, through the cell template set in
    /// the constructor.
    /// </summary>
    public class eDataGridViewProgressBarColumn : DataGridViewImageColumn
    {
        public eDataGridViewProgressBarColumn()
        {
            this.CellTemplate = new eDataGridViewProgressBarCell();
        }
    }


    public class eDataGridViewProgressBarCell : DataGridViewImageCell
    {
         // Used to make custom cell consistent with a DataGridViewImageCell
          static private Image emptyImage;
          static eDataGridViewProgressBarCell()
          {
              // One 1x1 bitmap, created once and shared by every cell as its formatted value.
              emptyImage = new Bitmap(1, 1, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
          }
          int m_iProgressVal;

          public eDataGridViewProgressBarCell()
            :base()
          {
              // Enforce the value type to be an integer.
              this.ValueType = typeof(int);
          }


          // Method required to make the Progress Cell consistent with the default Image Cell. 
          // The default Image Cell assumes an Image as a value, although the value of the Progress Cell is an int.
          protected override object GetFormattedValue(object value,
              int rowIndex, ref DataGridViewCellStyle cellStyle,
              TypeConverter valueTypeConverter,
              TypeConverter formattedValueTypeConverter,
              DataGridViewDataErrorContexts context)
          {

              return emptyImage;
          }



          /// <summary>
          /// The bar is drawn from ProgressValue, not from the value argument. For ProgressValue 40
          /// in a 200-pixel-wide cell, fPercentage is 0.4 and the bar is 0.4 * 200 - 4 = 76 pixels
          /// wide.
          /// </summary>
          protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
              DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
              DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle,
              DataGridViewPaintParts paintParts)
          {
              int iProgressVal = this.m_iProgressVal;
              float fPercentage = ((float)iProgressVal / 100.0f); //need to convert to float before division; otherwise C# returns int which is 0 for anything but 100%.
              Brush backColorBrush = new SolidBrush(Color.White);
              Brush foreColorBrush = new SolidBrush(Color.White);
              // Set before base.Paint so a selected cell's background is drawn in this grey. The
              // base paint leaves out the content foreground, so the placeholder image is never
              // drawn under the bar.
              cellStyle.SelectionBackColor = Color.FromArgb(186, 186, 186);
              // Draw the cell background, if specified.
              base.Paint(g, clipBounds, cellBounds, rowIndex, cellState,
                  value, formattedValue, errorText, cellStyle,
                  advancedBorderStyle, (paintParts & ~DataGridViewPaintParts.ContentForeground));

              // At zero or below, only the background is drawn, with no bar and no text.
              if (fPercentage > 0)//if it has more than 0%
              {
                  g.FillRectangle(new SolidBrush(Color.FromArgb(163, 189, 242)), //background in the cell
                  cellBounds.X + 2,
              cellBounds.Y + 2,
              System.Convert.ToInt32((fPercentage * cellBounds.Width - 4)),
              cellBounds.Height - 4);
                  g.DrawString(iProgressVal.ToString() + "%", // Draw the progress text
                      cellStyle.Font, foreColorBrush,
                      cellBounds.X + 6, cellBounds.Y + 2);
              }
          }

          /// <summary>
          /// Write-only; set it before the cell paints.
          /// </summary>
          public int ProgressValue
          {
              set { this.m_iProgressVal = value; }
          }
        
    }


   
}
