using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace vFileServeBase
{
    /// <summary>
    /// A read-only grid column that shows an integer percentage (0 to 100) as a progress bar.
    /// </summary>
    public class DataGridViewProgressColumn : DataGridViewColumn
    {
        public DataGridViewProgressColumn()
            : base(new DataGridViewProgressCell())
        {
        }
    }

    /// <summary>
    /// Paints its value, a percentage, as a filled bar with the number on top. Values outside 0
    /// to 100 are drawn clamped; a value that is no number draws an empty bar.
    /// </summary>
    public class DataGridViewProgressCell : DataGridViewTextBoxCell
    {
        public override Type ValueType
        {
            get { return typeof(int); }
        }

        public override object DefaultNewRowValue
        {
            get { return 0; }
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates cellState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // The base paints background and border only; the bar and its text replace the content.
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText,
                cellStyle, advancedBorderStyle, paintParts & ~(DataGridViewPaintParts.ContentForeground | DataGridViewPaintParts.ErrorIcon));

            int percent = (value is int) ? Math.Max(0, Math.Min(100, (int)value)) : 0;
            Rectangle bar = new Rectangle(cellBounds.X + 2, cellBounds.Y + 2, cellBounds.Width - 5, cellBounds.Height - 5);
            if (bar.Width <= 0 || bar.Height <= 0)
                return;

            if (percent > 0)
            {
                graphics.FillRectangle(Brushes.LimeGreen, bar.X, bar.Y, bar.Width * percent / 100, bar.Height);
            }
            graphics.DrawRectangle(Pens.Gray, bar);
            TextRenderer.DrawText(graphics, percent + "%", cellStyle.Font, bar, cellStyle.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
