/*
 * Holds the app's display settings (fonts, colors, brushes, row heights) and seven behaviour
 * options in static state. Load must run before anything reads the properties, because until then
 * their backing fields hold default values: null fonts and brushes, Color.Empty, 0 and false. Load
 * resolves the notes and settings file paths next to the executing assembly and loads the icon. It
 * then copies each private default into its backing field and lets the settings text file override
 * only the behaviour options. Save writes those seven options back as key:value lines; appearance
 * values are never persisted and reset to defaults on each Load.
 */
using System;
using System.Drawing;
using System.IO;

namespace Utility
{
    public class Settings
    {
        /// <summary>
        /// Starts as a bare file name; Load prefixes it with the assembly folder, so a Save before
        /// Load would resolve the name against the process's current directory instead.
        /// </summary>
        private static string _settingsFile = "ToDoSettings.txt";
        /// <summary>
        /// Public so other code can open the notes file; like the settings file it only becomes a
        /// full path once Load has run.
        /// </summary>
        public static string NotesFile = "ToDoNotes.xml";

        /// <summary>
        /// Defaults for the behaviour options. Load copies them into the backing fields before
        /// reading the file, so any key missing from the file keeps the value given here.
        /// </summary>
        private static bool HIDE_ACTIONS_UNTIL_START_DATE = false;
        private static bool SHOW_ALERTS_ON_STARTUP = false;
        private static bool CREATE_EXTRA_ALERTS = true;
        /// <summary>
        /// Stored as an int rather than a bool; Load parses it with Convert.ToInt32 and Save writes
        /// it with its plain ToString form, so -1 round-trips as the text -1.
        /// </summary>
        private static int DELETE_DONE_ACTIONS = -1;
        private static bool CONFIRM_ON_DELETE = false;
        private static bool ALERT_TODAYS_ACTIONS = false;
        private static bool MINIMIZE_TO_SYSTEM_TRAY = false;

        #region setting constants
        /// <summary>
        /// These keys are the text before the colon on each settings-file line, and both Load and
        /// Save use them. Renaming one changes the key written, and files still holding the old key
        /// would then be skipped silently by Load's switch.
        /// </summary>
        const string _hide_actions_setting = "hide_actions_until_start_date";
        const string _show_alerts_setting = "show_alerts_on_startup";
        const string _create_setting = "create_extra_alerts";
        const string _delete_actions_setting = "delete_done_actions";
        const string _confirm_delete_setting = "confirm_delete";
        const string _alert_today_setting = "alert_today_actions";
        const string _minimize_setting = "minimize_system_tray";
        #endregion
        #region property variables
        /// <summary>
        /// Backing fields read by the public properties. They stay at their type defaults until
        /// Load assigns them.
        /// </summary>
        private static Color _highlightColor;
        private static Brush _highlightBrush;

        private static Font _level0FontDone;
        private static Color _level0ColorDone;
        private static Font _level0Font;
        private static Color _level0Color;
        private static Color _level0SelectedTextColor;
        private static int _level0Height;

        private static Font _defaultFont;
        private static Font _defaultFontDone;
        private static Color _defaultColorDone;
        private static Color _defaultColor;
        private static Color _defaultSelectedTextColor;
        private static int _defaultHeight;

        private static Font _defaultTagTextFont;
        private static Color _defaultTagColor;

        private static Font _level0TagTextFont;
        private static Color _level0TagColor;

        private static Brush _selectionBrush;
        private static Brush _pastDueBrush;
        private static Brush _todayDueBrush;

        private static bool _hideActionsUntilStartDate;
        private static bool _showAlertsOnStartup;
        private static bool _createExtraAlerts;
        private static int _deleteDoneActions;
        private static bool _confirmOnDelete;
        private static bool _alertTodaysActions;
        private static bool _minimizeToSystemTray;
        #endregion
        #region properties needed for application
        /// <summary>
        /// Each property below pairs with a private default like this one. Setting the property
        /// changes only the backing field, so the default is still there for the next Load to
        /// restore.
        /// </summary>
        private static Color HIGHLIGHTED_COLOR = Color.FromArgb(238, 255, 130);
        public static Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; }
        }

        /// <summary>
        /// Static initializers run in textual order, so this brush depends on HIGHLIGHTED_COLOR
        /// being declared above it; moved above that line, it would be built from an empty Color
        /// with ARGB value 0.
        /// </summary>
        private static Brush HIGHLIGHTED_BRUSH = new SolidBrush(HIGHLIGHTED_COLOR);
        public static Brush HighlightBrush
        {
            get { return _highlightBrush; }
            set { _highlightBrush = value; }
        }

        /// <summary>
        /// The level-0 done font differs from the regular one below only in FontStyle.Strikeout;
        /// both are 12 point, against 9 point for the default fonts.
        /// </summary>
        private static Font LEVEL0_TEXT_FONT_DONE = new Font("trebuchet ms", 12, FontStyle.Strikeout);
        public static Font Level0FontDone
        {
            get { return _level0FontDone; }
            set { _level0FontDone = value; }
        }

        private static Color LEVEL0_COLOR_DONE = Color.LightGray;
        public static Color Level0ColorDone
        {
            get { return _level0ColorDone; }
            set { _level0ColorDone = value; }
        }

        private static Font LEVEL0_TEXT_FONT = new Font("trebuchet ms", 12, FontStyle.Regular);
        public static Font Level0Font
        {
            get { return _level0Font; }
            set { _level0Font = value; }
        }

        private static Color LEVEL0_COLOR = Color.DarkBlue;
        public static Color Level0Color
        {
            get { return _level0Color; }
            set { _level0Color = value; }
        }

        private static Color LEVEL0_SELECTED_TEXT_COLOR = Color.DarkBlue;
        public static Color Level0SelectedTextColor
        {
            get { return _level0SelectedTextColor; }
            set { _level0SelectedTextColor = value; }
        }

        private static int LEVEL0_HEIGHT = 32;
        public static int Level0Height
        {
            get { return _level0Height; }
            set { _level0Height = value; }
        }
        
        
        /// <summary>
        /// Both default fonts are declared together here, and DefaultFontDone below returns its
        /// backing field, which Load fills from this strikeout font.
        /// </summary>
        private static Font DEFAULT_TEXT_FONT_DONE = new Font("trebuchet ms", 9, FontStyle.Strikeout);
        private static Font DEFAULT_TEXT_FONT = new Font("trebuchet ms", 9, FontStyle.Regular);
        public static Font DefaultFont
        {
            get { return _defaultFont; }
            set { _defaultFont = value; }
        }

        public static Font DefaultFontDone
        {
            get { return _defaultFontDone; }
            set { _defaultFontDone = value; }
        }

        private static Color DEFAULT_COLOR_DONE = Color.LightGray;
        public static Color DefaultColorDone
        {
            get { return _defaultColorDone; }
            set { _defaultColorDone = value; }
        }

        private static Color DEFAULT_COLOR = Color.DarkBlue;
        public static Color DefaultColor
        {
            get { return _defaultColor; }
            set { _defaultColor = value; }
        }

        private static Color DEFAULT_SELECTED_TEXT_COLOR = Color.DarkBlue;
        public static Color DefaultSelectedTextColor
        {
            get { return _defaultSelectedTextColor; }
            set { _defaultSelectedTextColor = value; }
        }

        private static int DEFAULT_HEIGHT = 24;
        public static int DefaultHeight
        {
            get { return _defaultHeight; }
            set { _defaultHeight = value; }
        }
        
        
        private static Font DEFAULT_TAG_TEXT_FONT = new Font("trebuchet ms", 8, FontStyle.Regular);
        public static Font DefaultTagTextFont
        {
            get { return _defaultTagTextFont; }
            set { _defaultTagTextFont = value; }
        }

        private static Color DEFAULT_TAG_COLOR = Color.FromArgb(255, 107, 107);
        public static Color DefaultTagColor
        {
            get { return _defaultTagColor; }
            set { _defaultTagColor = value; }
        }

        private static Font LEVEL0_TAG_TEXT_FONT = new Font("trebuchet ms", 8, FontStyle.Regular);
        public static Font Level0TagTextFont
        {
            get { return _level0TagTextFont; }
            set { _level0TagTextFont = value; }
        }

        private static Color LEVEL0_TAG_COLOR = Color.FromArgb(255, 107, 107);
        public static Color Level0TagColor
        {
            get { return _level0TagColor; }
            set { _level0TagColor = value; }
        }
             
        
        /// <summary>
        /// Unlike the SolidBrush defaults created in this class, this is the shared brush instance
        /// from System.Drawing.Brushes.
        /// </summary>
        private static Brush SELECTION_BRUSH = Brushes.AliceBlue;
        public static Brush SelectionBrush
        {
            get { return _selectionBrush;  }
            set { _selectionBrush = value; }
        }

        private static Brush PAST_DUE_BRUSH = new SolidBrush(Color.FromArgb(255, 100, 100));
        public static Brush PastDueBrush
        {
            get { return _pastDueBrush; }
            set { _pastDueBrush = value; }
        }

        private static Brush TODAY_DUE_BRUSH = new SolidBrush(Color.FromArgb(241, 255, 121));
        public static Brush TodayDueBrush
        {
            get { return _todayDueBrush; }
            set { _todayDueBrush = value; }
        }


        /// <summary>
        /// These public fields are not copied by Load and not written by Save, so they hold these
        /// values from type initialization on and only code changes them.
        /// </summary>
        public static Color HORIZONTAL_GRID_COLOR1 = Color.LightGray;
        public static Color HORIZONTAL_GRID_COLOR2 = Color.LightGray;

        public static Color TAG_BAR_UNCLICKED_TEXT_COLOR = Color.DarkBlue;
        public static Color TAG_BAR_UNCLICKED_BACK_COLOR = Color.White;
        public static Color TAG_BAR_CLICKED_COLOR = Color.Red;

        public static int HORIZONTAL_GRID_LINE_HEIGHT = 1;
        public static int DATE_BOX_WIDTH = 120;
        /// <summary>
        /// Created when the type initializes, so it is usable before Load, unlike the
        /// property-backed fonts.
        /// </summary>
        public static Font CONTROLS_TEXT_FONT = new Font("Segoe UI", 9, FontStyle.Regular);

        public static bool HideActionsUntilStartDate
        {
            get { return _hideActionsUntilStartDate; }
            set { _hideActionsUntilStartDate = value; }
        }
        public static bool ShowAlertsOnStartup
        {
            get { return _showAlertsOnStartup; }
            set { _showAlertsOnStartup = value; }
        }
        public static bool CreateExtraAlerts
        {
            get { return _createExtraAlerts; }
            set { _createExtraAlerts = value; }
        }
        public static int DeleteDoneActions
        {
            get { return _deleteDoneActions; }
            set { _deleteDoneActions = value; }
        }
        public static bool ConfirmOnDelete
        {
            get { return _confirmOnDelete; }
            set { _confirmOnDelete = value; }
        }
        public static bool AlertTodaysActions
        {
            get { return _alertTodaysActions; }
            set { _alertTodaysActions = value; }
        }

        public static bool MinimizeToSystemTray
        {
            get { return _minimizeToSystemTray; }
            set { _minimizeToSystemTray = value; }
        }
        #endregion

        /// <summary>
        /// Null until Load builds it from the embedded icon resource.
        /// </summary>
        public static Icon TodoIcon;
        /// <summary>
        /// Set by Load; false until then.
        /// </summary>
        public static bool IsXP;

        public static bool Load()
        {
            // Windows XP reports version 5.1. For example, a system reporting 6.1 gives Major 6,
            // so this is false.
            IsXP = (Environment.OSVersion.Version.Major == 5 && Environment.OSVersion.Version.Minor == 1);

            System.Reflection.Assembly utilityAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            //add explicit path to notes and settings file
            string path = utilityAssembly.Location.Substring(0, utilityAssembly.Location.LastIndexOf(Path.DirectorySeparatorChar));
            NotesFile = path + "\\" + NotesFile;
            _settingsFile = path + "\\" + _settingsFile;

            //load resource
            TodoIcon = Icon.FromHandle(((Bitmap)Bitmap.FromStream
                (utilityAssembly.GetManifestResourceStream("Utility.todo.ico"))).GetHicon());

            // Appearance values come only from these defaults, because the settings file has no
            // keys for them.
            _highlightColor = HIGHLIGHTED_COLOR;
            _highlightBrush = HIGHLIGHTED_BRUSH;

            _level0FontDone = LEVEL0_TEXT_FONT_DONE;
            _level0ColorDone = LEVEL0_COLOR_DONE;
            _level0Font = LEVEL0_TEXT_FONT;
            _level0Color = LEVEL0_COLOR;
            _level0SelectedTextColor = LEVEL0_SELECTED_TEXT_COLOR;
            _level0Height = LEVEL0_HEIGHT;

            _defaultFont = DEFAULT_TEXT_FONT;
            _defaultFontDone = DEFAULT_TEXT_FONT_DONE;
            _defaultColorDone = DEFAULT_COLOR_DONE;
            _defaultColor = DEFAULT_COLOR;
            _defaultSelectedTextColor = DEFAULT_SELECTED_TEXT_COLOR;
            _defaultHeight = DEFAULT_HEIGHT;

            _defaultTagTextFont = DEFAULT_TAG_TEXT_FONT;
            _defaultTagColor = DEFAULT_TAG_COLOR;
            _level0TagColor = LEVEL0_TAG_COLOR;
            _level0TagTextFont = LEVEL0_TAG_TEXT_FONT;
            
            _selectionBrush = SELECTION_BRUSH;
            _pastDueBrush = PAST_DUE_BRUSH;
            _todayDueBrush = TODAY_DUE_BRUSH;

            // The behaviour options are reset first so that each key the file lacks falls back to
            // its default, not to a value set before this call.
            _hideActionsUntilStartDate = HIDE_ACTIONS_UNTIL_START_DATE;
            _createExtraAlerts = CREATE_EXTRA_ALERTS;
            _showAlertsOnStartup = SHOW_ALERTS_ON_STARTUP;
            _deleteDoneActions = DELETE_DONE_ACTIONS;
            _confirmOnDelete = CONFIRM_ON_DELETE;
            _alertTodaysActions = ALERT_TODAYS_ACTIONS;
            _minimizeToSystemTray = MINIMIZE_TO_SYSTEM_TRAY;

            // With no settings file, the defaults set above stand and Load still returns true.
            if (File.Exists(_settingsFile))
            {
                // The file is read whole and closed at once, so a line that throws while parsing
                // leaves no file handle open.
                StreamReader sr = new StreamReader(new MemoryStream(File.ReadAllBytes(_settingsFile)));
                string line = "";
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine();

                    // Only settings[0] and settings[1] are used. A value containing a further
                    // colon is truncated at it, and an empty line gives the key "" and is skipped.
                    // A known key with no colon after it has no settings[1] and throws
                    // IndexOutOfRangeException.
                    string[] settings = line.Split(':');

                    // With no default case, unknown keys are ignored. If a key appears twice, the
                    // later line wins because it is assigned last.
                    switch (settings[0])
                    {
                        case _hide_actions_setting:
                            // Convert.ToBoolean accepts True or False in any letter case, which
                            // covers what Save writes; other text throws FormatException out of
                            // Load. Fields already read keep their file values, and later ones
                            // keep their defaults.
                            _hideActionsUntilStartDate = Convert.ToBoolean(settings[1]);
                            break;
                        case _create_setting:
                            _createExtraAlerts = Convert.ToBoolean(settings[1]);
                            break;
                        case _show_alerts_setting:
                            _showAlertsOnStartup = Convert.ToBoolean(settings[1]);
                            break;
                        case _delete_actions_setting:
                            // Non-numeric text throws FormatException here, and a number outside
                            // the int range throws OverflowException; both leave Load without
                            // closing the reader.
                            _deleteDoneActions = Convert.ToInt32(settings[1]);
                            break;
                        case _confirm_delete_setting:
                            _confirmOnDelete = Convert.ToBoolean(settings[1]);
                            break;
                        case _alert_today_setting:
                            _alertTodaysActions = Convert.ToBoolean(settings[1]);
                            break;
                        case _minimize_setting:
                            _minimizeToSystemTray = Convert.ToBoolean(settings[1]);
                            break;
                    }
                }
                // Closing the reader also closes the MemoryStream beneath it; the file itself was
                // already released after ReadAllBytes.
                sr.Close();
            }
            // Load only ever returns true. Failures while reading reach the caller as exceptions
            // rather than as false.
            return true;
        }

        /// <summary>
        /// Writes the current property values, not the defaults, so whatever callers set since Load
        /// is what gets stored. Returns true when the file was written, false when writing threw.
        /// </summary>
        public static bool Save()
        {
            bool written = true;
            StreamWriter sw = null;
            try
            {
                // This constructor overwrites an existing file rather than appending. The key
                // order here differs from Load's switch order, which is harmless because Load
                // matches by key.
                sw = new StreamWriter(_settingsFile);
                // Concatenating a bool yields True or False, so a line reads
                // hide_actions_until_start_date:False, a form Convert.ToBoolean parses back.
                sw.WriteLine(_hide_actions_setting + ":" + HideActionsUntilStartDate);
                sw.WriteLine(_create_setting + ":" + CreateExtraAlerts);
                sw.WriteLine(_show_alerts_setting + ":" + ShowAlertsOnStartup);
                sw.WriteLine(_delete_actions_setting + ":" + DeleteDoneActions);
                sw.WriteLine(_confirm_delete_setting + ":" + ConfirmOnDelete);
                sw.WriteLine(_alert_today_setting + ":" + AlertTodaysActions);
                sw.WriteLine(_minimize_setting + ":" + MinimizeToSystemTray);
                // Flush pushes buffered text to the file while still inside the try, so a write
                // error is caught here and turned into false.
                sw.Flush();
            }
            catch (Exception)
            {
                // The exception is swallowed, so callers see only the false result and not the
                // cause.
                written = false;
            }
            finally
            {
                // sw is still null when the StreamWriter constructor itself threw, for example on
                // a path that cannot be opened.
                if (sw != null)
                    sw.Close();
            }
            return written;
        }
    }
}
