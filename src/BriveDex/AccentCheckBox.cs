/*
 * Draws a flat dark check box by hand: the base CheckBox still handles clicks and the Checked
 * state, while OnPaint paints the background, a 14-pixel square, a check mark and the label from
 * the three colour properties.
 */
using System.ComponentModel;

namespace BriveDex;

public sealed class AccentCheckBox : CheckBox
{
    public AccentCheckBox()
    {
        AutoSize = false;
        Height = 22;
        FlatStyle = FlatStyle.Flat;
        // UserPaint hands all drawing to OnPaint, and double buffering with ResizeRedraw avoids
        // flicker and repaints after a resize.
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
        BackColor = Color.FromArgb(10, 10, 10);
    }

    /// <summary>
    /// Hidden keeps these colours out of designer-generated code, so they are set only in code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color AccentColor { get; set; } = Color.FromArgb(155, 28, 28);

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color BoxColor { get; set; } = Color.FromArgb(26, 26, 26);

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color CheckMarkColor { get; set; } = Color.White;

    protected override void OnPaint(PaintEventArgs e)
    {
        e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
        using var background = new SolidBrush(BackColor);
        e.Graphics.FillRectangle(background, ClientRectangle);

        var x = 4;
        // Centres the box vertically: at the default height of 22, y is (22 - 14) / 2 = 4.
        var y = (Height - 14) / 2;
        var rect = new Rectangle(x, y, 14, 14);
        using var fill = new SolidBrush(Checked ? AccentColor : BoxColor);
        using var border = new Pen(Checked ? AccentColor : Color.FromArgb(82, 82, 82));
        e.Graphics.FillRectangle(fill, rect);
        e.Graphics.DrawRectangle(border, rect);

        if (Checked)
        {
            using var mark = new Pen(CheckMarkColor, 1.8f) { StartCap = System.Drawing.Drawing2D.LineCap.Round, EndCap = System.Drawing.Drawing2D.LineCap.Round };
            // For the box at (4, 4) the mark runs (7, 11) to (10, 15) to (15, 7).
            e.Graphics.DrawLines(mark, [new Point(rect.Left + 3, rect.Top + 7), new Point(rect.Left + 6, rect.Bottom - 3), new Point(rect.Right - 3, rect.Top + 3)]);
        }

        // Text starts at x 26, clear of the box that ends at x 18.
        TextRenderer.DrawText(e.Graphics, Text, Font, new Rectangle(26, 0, Width - 28, Height), ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
    }
}
