using System;
using System.Drawing;
using System.Windows.Forms;

namespace Todo
{
    /// <summary>
    /// Small borderless date pop-up at the Location the caller sets: a title, a calendar and a
    /// button that removes the date.
    /// </summary>
    public class NodeDateTimePicker : Form
    {
        private Label _title;
        private MonthCalendar _calendar;
        private Button _noDate;

        public NodeDateTimePicker(String title)
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;

            _title = new Label();
            _title.Text = title;
            _title.Dock = DockStyle.Top;
            _title.TextAlign = ContentAlignment.MiddleCenter;
            _calendar = new MonthCalendar();
            _calendar.MaxSelectionCount = 1;
            // At 8 points every day of the month fits its cell; larger sizes leave the days
            // undrawn under Mono.
            _calendar.Font = new Font(FontFamily.GenericSansSerif, 8);
            _calendar.Location = new Point(0, _title.Height);
            _noDate = new Button();
            _noDate.Text = "No Date";
            _noDate.Dock = DockStyle.Bottom;

            Controls.Add(_calendar);
            Controls.Add(_title);
            Controls.Add(_noDate);
            ClientSize = new Size(_calendar.Width, _title.Height + _calendar.Height + _noDate.Height);
        }

        public MonthCalendar Calendar
        {
            get { return _calendar; }
        }

        public Button NoDate
        {
            get { return _noDate; }
        }
    }
}
