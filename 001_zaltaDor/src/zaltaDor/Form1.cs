/*
 * Declares the state of Form1, the main ribbon window. Form1 is a partial class derived from
 * RibbonForm. The file holds a Win32 WinExec import, static settings shared by every instance,
 * window handles, numeric modes and flags, point lists, references to tool windows, and the
 * designer control fields for the menu, status bar, tool strip and ribbon. Instance field
 * initializers run in declaration order before the base RibbonForm constructor, so fzc and lmForm
 * already exist when any constructor body starts; static initializers run once, when the type is
 * first used. Fields with no initializer start at their C# defaults (null, 0, false, IntPtr.Zero),
 * so any code reading them must allow for those values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq.Expressions;

using System.Data.SQLite;
using System.Runtime.InteropServices;
using OSGeo.OSR;
using OSGeo.GDAL;
using OSGeo.OGR;
using Newtonsoft.Json;

using System.Diagnostics;
using CefSharp;
using Microsoft.Win32;
using Microsoft.WindowsAPICodePack.Taskbar;



using System.Data.Common;
using System.Data.OleDb;
using ClosedXML;
using ClosedXML.Excel;


using System.Management;  // 引入命名空间

using System.Drawing.Imaging;
using CefSharp.WinForms;
using KPv2;


using WSUtils;

using System.IO.Compression;

using System.Xml.Linq; // 引入命名空间
using PICsx;
using selsaNia;
using zaltaDor.Properties;

using EncodingFixer;

using System.Runtime.Remoting.Contexts;
using Microsoft.JScript;




namespace zaltaDor
{
	public partial class Form1 : RibbonForm
	{

        /// <summary>
        /// Imports the Win32 WinExec call as a public static member, so any class can call
        /// Form1.WinExec. No CharSet is given, so the path string is marshaled as ANSI and
        /// converted to the system code page before the call. The int returned is greater than 31
        /// when the program starts; smaller values are error codes.
        /// </summary>
        [DllImport("kernel32.dll")]

        public static extern int WinExec(string programPath, int operType); //exe文件路径，值=0/1（0:运行exe时隐藏窗口；1：显示窗口）
        /// <summary>
        /// Static and with no initializer, so it is null, not empty, until assigned. It is shared
        /// by every Form1 instance, so a value set through one window is seen by all of them.
        /// </summary>
        public static string tdtTOKEN;

        /// <summary>
        /// Also static and null until set; a check of only string.Empty misses the unset case.
        /// Compare ProfilePath below, which starts as "".
        /// </summary>
        public static string ServerAddress;

        /// <summary>
        /// Static but not readonly, so any code can change the shared value at run time; it starts
        /// at 16 for every instance.
        /// </summary>
        public static int MaxRetries = 16;

        /// <summary>
        /// Starts as an empty string rather than null, so string methods can be called on it before
        /// any path is assigned.
        /// </summary>
        public string hiddenWorkPath = @"";//隐藏的工作路径
        /// <summary>
        /// Private and null until assigned. number1 below starts at 0 and yCt at null, like the
        /// other fields that have no initializer.
        /// </summary>
        private yhMessageBox messageBox;
        private int number1;
        public yhCtrl yCt;


        /// <summary>
        /// Both lists are explicitly null until assigned, so a caller must create or check them
        /// before calling Add or enumerating them.
        /// </summary>
        public List<string> dMlist = null;
        public List<string> ptList = null;

        /// <summary>
        /// IntPtr.Zero marks a handle that is not yet known. Tests for an available window should
        /// compare against IntPtr.Zero.
        /// </summary>
        public IntPtr MainWindowHandle = IntPtr.Zero;
        public IntPtr CadWindowHandle = IntPtr.Zero;

        /// <summary>
        /// Mod and rMod are public ints that start at 0; gcXZ starts at 0.0, and DMyzcn alone
        /// starts at a nonzero value, 20.
        /// </summary>
        public int Mod = 0;
        public int rMod = 0;
        public double gcXZ = 0;
        public int DMyzcn = 20;

        /// <summary>
        /// Public bool, false until set, writable by any code that holds the form.
        /// </summary>
        public bool isCCmod = false;
        /// <summary>
        /// Null until a SideMenu is assigned; nothing here creates one.
        /// </summary>
        public SideMenu yhzdF;
        /// <summary>
        /// Static, so one path string is shared across all instances; it starts empty, not null.
        /// </summary>
        public static string ProfilePath = "";
        public static string ClientText = @"";
        private string text1;
        private ToolTip toolTip;
        /// <summary>
        /// Built by a field initializer with an empty string argument, so the object exists before
        /// the base constructor and before any Form1 constructor body runs.
        /// </summary>
        public yhZC.yhZC fzc = new yhZC.yhZC("");

        /// <summary>
        /// Static int, so it starts at 0 until assigned.
        /// </summary>
        public static int FormBTH;//表格列号
        public static string CADpathyh = "";//CAD路径

        /// <summary>
        /// Static float that stays 0 until assigned. Float division by zero does not throw: 96f /
        /// DPI gives positive infinity, and 0f / DPI gives NaN, so the value should be set before
        /// it is used in scaling.
        /// </summary>
        public static float DPI;//DPI

        /// <summary>
        /// Private and null until a dialog is assigned.
        /// </summary>
        private yhMsgDialog msgDialog;

        /// <summary>
        /// flag1 to flag9 and number1 to number10 have no initializer, so each starts as false or 0
        /// whenever a Form1 is built.
        /// </summary>
        private bool flag1;

        private int number2;

        private int number3;

        /// <summary>
        /// Public list that is null until assigned. PlightJgValue on the next line starts at 0.0.
        /// </summary>
        public List<yhPoint> PLghtHlist;
        public double PlightJgValue;
        private int number4;
        private int number5;
        /// <summary>
        /// handle1 and handle2 default to IntPtr.Zero, the same empty value that MainWindowHandle
        /// and CadWindowHandle get explicitly.
        /// </summary>
        private IntPtr handle1;

        /// <summary>
        /// text1 to text10 have no initializer, so they start as null, unlike hiddenWorkPath,
        /// cmdJGfn and the static strings, which start empty.
        /// </summary>
        private string text2;

        private string text3;

        private bool flag2;

        private string text4;
        private IntPtr handle2;

        /// <summary>
        /// isSD and risSD are public ints that start at 0, like the Mod and rMod pair.
        /// </summary>
        public int isSD;

        public int risSD;

        /// <summary>
        /// pointList1 to pointList4 are private and null until assigned, so each must be created
        /// before any point is added.
        /// </summary>
        private List<yhPoint> pointList1;

        private bool flag3;

        private List<yhPoint> pointList2;

        private string text5;

        private string text6;

        private string text7;

        /// <summary>
        /// cmdJG starts at 0 and cmdJGfn at an empty string. Both are public, so other classes can
        /// read or reset them.
        /// </summary>
        public int cmdJG = 0;
        public string cmdJGfn = "";

        private int number6;


        /// <summary>
        /// Public reference to the map object; it stays null until a WebGisMap is assigned.
        /// </summary>
        public WebGisMap yhWebGIS;


        private string text8;

        private bool flag4;

        private bool flag5;

        /// <summary>
        /// Public bool that starts false; code elsewhere can set it through the form reference.
        /// </summary>
        public bool isHJLinfo;

        private List<yhPoint> pointList3;

        private yhPoint point1;

        /// <summary>
        /// Public string that starts null, not empty.
        /// </summary>
        public string yhdwBLH;

        private int number7;

        private int number8;

        private static object syncLock;

        private List<yhPoint> pointList4;
        private bool flag6;

        /// <summary>
        /// LmX and LmY are public doubles starting at 0.0; they sit beside lmForm, which is
        /// declared just below.
        /// </summary>
        public double LmX = 0;
        public double LmY = 0;

        /// <summary>
        /// Created at construction with TopLevel false, which lets the form be added to another
        /// control's Controls collection; a top-level form added there throws. Visible false keeps
        /// it hidden until code shows it.
        /// </summary>
        public LMForm lmForm = new LMForm()
        {
            TopLevel = false,
            Visible = false

        };

        /// <summary>
        /// Static double shared by all instances and writable at run time; it starts at 1000.0.
        /// </summary>
        public static double ZoomRatio = 1000.0;


        /// <summary>
        /// From here, fields with no access modifier are private to Form1, the C# default for class
        /// members. Each tool-window reference stays null until a window is assigned to it.
        /// </summary>
        SQFrom sqForm;

        OpenURL openUrlForm;

        poseForm poseWindow;


        /// <summary>
        /// Static string that starts empty and is shared by every instance.
        /// </summary>
        public static string ForegroundName = @"";

        /// <summary>
        /// The namespace prefix is needed because this type is also named Form1; without it the
        /// name would resolve to zaltaDor.Form1 itself.
        /// </summary>
        ScreenCapturer.Form1 screenCapturer;

        /// <summary>
        /// picPick is written with its namespace. zpscWindow's namespace, PICsx, is imported above,
        /// so its prefix is optional.
        /// </summary>
        picCK.PICPick picPick;
        PICsx.zpscForm zpscWindow;

        /// <summary>
        /// Public bool that starts false.
        /// </summary>
        public bool isKML = false;

        string text9;


        Mapurl mapUrlForm;


        DirNM dirNameForm;

        /// <summary>
        /// Namespace-qualified because the file has no using directive for yhOSGB4; the same holds
        /// for yhDOM, yhDSM and Pic2Model below.
        /// </summary>
        yhOSGB4.OSGB2Tile osgbToTile;

        bool flag7;

        Pic2Model.Pic2ModelForm1 picToModel;

        int number9;

        bool flag8;


        string text10;

        xjcsForm xjcsWindow;

        yhFindPlaceForm findPlaceForm;

        FormXML xmlForm;

        yhDOM.LAS2Tile lasToTile;

        yhgethForm getHeightForm;

        yhgetHHForm2 getHeightForm2;

        yhDOM.DOM2Tile domToTile;

        yhDSM.DSM2Tile dsmToTile;

        yhconvForm convertForm;

        /// <summary>
        /// chatForm and chatForm2 have the same type, so two separate FormChatGPT windows can be
        /// referenced at once.
        /// </summary>
        FormChatGPT chatForm;

        yhToLasForm toLasForm;

        yhChangeHForm changeHeightForm;

        yhCoodForm coordForm;

        yhTifSplitForm tifSplitForm;

        yhTifMerForm tifMergeForm;

        shareFileForm shareFileWindow;

        tifCCYForm2 tifCcyForm;

        int number10;

        yhMp4Form mp4Form;

        yhDXF2KMLForm dxfToKmlForm;

        yhTifTM tifTm;

        FormChatGPT chatForm2;

        yhzbzhForm coordTransformForm;

        OBJ2Form objForm;

        yhPosXRForm posForm;

        AIPicForm aiPicForm;

        bool flag9;

        ParameterForm parameterForm;

        shp2kmlForm shpToKmlForm;

        yhcutlineTifForm cutlineTifForm;

        /// <summary>
        /// Null until a server object is assigned; nothing here starts one.
        /// </summary>
        AutoPortHttpServer httpServer;

        /// <summary>
        /// Null, not an empty list, so it must be created before any Process is added.
        /// </summary>
        List<Process> processes;

        yhLayersForm layersForm;

        superMD superMd;

        cadfasForm cadForm;
        /// <summary>
        /// The designer fields start here. Each control is null until it is created and set up, so
        /// none of them may be used before that point.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Two SplitContainers and three Panels make up the layout; splitContainer2 is declared
        /// further down, beside panel3.
        /// </summary>
        private SplitContainer splitContainer1;
        private Button button1;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// The classic MenuStrip, with menuItem1 onward as its items; the ribbon fields come later
        /// and form a second command surface.
        /// </summary>
        private MenuStrip menuStrip1;
        private ToolStripMenuItem menuItem1;
        private ToolStripMenuItem menuItem2;
        private ToolStripMenuItem menuItem3;
        private Button button2;
        private TextBox textBox1;
        private Label label1;
        private ToolStripMenuItem menuItem4;
        private ToolStripMenuItem menuItem5;
        private ToolStripMenuItem menuItem6;
        /// <summary>
        /// The status bar holds five ToolStripStatusLabel fields, statusLabel1 to statusLabel4 here
        /// and statusLabel5 further down.
        /// </summary>
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel statusLabel1;
        private ToolStripStatusLabel statusLabel2;
        private ToolStripStatusLabel statusLabel3;
        private ToolStripStatusLabel statusLabel4;
        private ToolStripMenuItem menuItem7;
        private ToolStripMenuItem menuItem8;
        private ToolStripMenuItem menuItem9;
        private ToolStripMenuItem menuItem10;
        private Button button3;
        private Button button4;
        private Button button5;
        private ToolStripMenuItem menuItem11;
        private ToolStripMenuItem menuItem12;
        private Panel panel3;
        private SplitContainer splitContainer2;
        private ToolStripMenuItem menuItem13;
        private ToolStripMenuItem menuItem14;
        private ToolStripStatusLabel statusLabel5;
        private ToolStripMenuItem menuItem15;
        private ToolStripMenuItem menuItem16;
        private ToolStripMenuItem menuItem17;
        private ToolStripMenuItem menuItem18;
        private ToolStripMenuItem menuItem19;
        private ToolStripMenuItem menuItem20;
        private ToolStripMenuItem menuItem21;
        private ToolStripMenuItem menuItem22;
        private ToolStripMenuItem menuItem23;
        private ToolStripMenuItem menuItem24;
        private ToolStripMenuItem menuItem25;
        private ToolStripMenuItem menuItem26;
        private ToolStripSeparator toolStripSeparator1;
        private Button button6;
        private TextBox textBox2;
        private Label label2;
        private ToolStripMenuItem menuItem27;
        private ToolStripMenuItem menuItem28;
        private ToolStripMenuItem menuItem29;
        private ToolStripMenuItem menuItem30;
        private ToolStripMenuItem menuItem31;
        private ToolStripMenuItem menuItem32;
        private ToolStripMenuItem menuItem33;
        private ToolStripMenuItem menuItem34;
        private ToolStripMenuItem menuItem35;
        private ToolStripMenuItem menuItem36;
        private ToolStripMenuItem menuItem37;
        private ToolStripMenuItem menuItem38;
        private ToolStripMenuItem menuItem39;
        private ToolStripMenuItem menuItem40;
        private ToolStripMenuItem menuItem41;
        private ToolStripMenuItem menuItem42;
        private ToolStripMenuItem menuItem43;
        private ToolStripMenuItem menuItem44;
        private ToolStripMenuItem menuItem45;
        private ToolStripMenuItem menuItem46;
        private ToolStripMenuItem menuItem47;
        private ToolStripMenuItem menuItem48;
        private ToolStripMenuItem menuItem49;
        private ToolStripMenuItem menuItem50;
        private ToolStripMenuItem menuItem51;
        private Button button7;
        private ToolStripMenuItem menuItem52;
        private ToolStripMenuItem menuItem53;
        private ToolStripMenuItem menuItem54;
        private ToolStripMenuItem menuItem55;
        private ToolStripMenuItem menuItem56;
        private ToolStripMenuItem menuItem57;
        private Button button8;
        private ToolStripMenuItem menuItem58;
        private ToolStripMenuItem menuItem59;
        private ToolStripMenuItem menuItem60;
        private ToolStripMenuItem menuItem61;
        private ToolStripMenuItem menuItem62;
        private ToolStripMenuItem menuItem63;
        private ToolStripMenuItem menuItem64;
        private ToolStripMenuItem menuItem65;
        private ToolStripMenuItem menuItem66;
        /// <summary>
        /// A plain ComboBox; toolStripComboBox1 further down is the tool-strip kind and is a
        /// separate control.
        /// </summary>
        private ComboBox comboBox1;
        private ToolStripMenuItem menuItem67;
        private ToolStripMenuItem menuItem68;
        private Button button9;
        private ToolStripMenuItem menuItem69;
        private ToolStripMenuItem menuItem70;
        private ToolStripMenuItem menuItem71;
        private ToolStripMenuItem menuItem72;
        private ToolStripMenuItem menuItem73;
        private ToolStripMenuItem menuItem74;
        private ToolStripMenuItem menuItem75;
        private ToolStripMenuItem menuItem76;
        private ToolStripMenuItem menuItem77;
        private ToolStripMenuItem menuItem78;
        private ToolStripMenuItem menuItem79;
        private ToolStripMenuItem menuItem80;
        /// <summary>
        /// The ToolStrip that holds dropDownButton1 to dropDownButton11, two ToolStripButtons, one
        /// ToolStripLabel and one ToolStripComboBox, declared in the lines that follow.
        /// </summary>
        private ToolStrip toolStrip1;
        private ToolStripDropDownButton dropDownButton1;
        private ToolStripMenuItem menuItem81;
        private ToolStripMenuItem menuItem82;
        private ToolStripDropDownButton dropDownButton2;
        private ToolStripMenuItem menuItem83;
        private ToolStripMenuItem menuItem84;
        private ToolStripMenuItem menuItem85;
        private ToolStripDropDownButton dropDownButton3;
        private ToolStripMenuItem menuItem86;
        private ToolStripMenuItem menuItem87;
        private ToolStripDropDownButton dropDownButton4;
        private ToolStripMenuItem menuItem88;
        private ToolStripMenuItem menuItem89;
        private ToolStripMenuItem menuItem90;
        private ToolStripDropDownButton dropDownButton5;
        private ToolStripMenuItem menuItem91;
        private ToolStripMenuItem menuItem92;
        private ToolStripMenuItem menuItem93;
        private ToolStripMenuItem menuItem94;
        private ToolStripMenuItem menuItem95;
        private ToolStripDropDownButton dropDownButton6;
        private ToolStripMenuItem menuItem96;
        private ToolStripMenuItem menuItem97;
        private ToolStripMenuItem menuItem98;
        private ToolStripMenuItem menuItem99;
        /// <summary>
        /// A ToolStripComboBox lives inside a ToolStrip, not directly on the form.
        /// </summary>
        private ToolStripComboBox toolStripComboBox1;
        private ToolStripMenuItem menuItem100;
        private ToolStripDropDownButton dropDownButton7;
        private ToolStripMenuItem menuItem101;
        private ToolStripMenuItem menuItem102;
        private ToolStripMenuItem menuItem103;
        private ToolStripButton toolStripButton1;
        private ToolStripMenuItem menuItem104;
        private ToolStripMenuItem menuItem105;
        private ToolStripMenuItem menuItem106;
        private ToolStripButton toolStripButton2;
        private ToolStripMenuItem menuItem107;
        private ToolStripMenuItem menuItem108;
        private ToolStripMenuItem menuItem109;
        private ToolStripMenuItem menuItem110;
        private ToolStripMenuItem menuItem111;
        private ToolStripMenuItem menuItem112;
        private ToolStripDropDownButton dropDownButton8;
        private ToolStripMenuItem menuItem113;
        private ToolStripMenuItem menuItem114;
        private ToolStripMenuItem menuItem115;
        private ToolStripMenuItem menuItem116;
        private ToolStripMenuItem menuItem117;
        private ToolStripMenuItem menuItem118;
        private ToolStripMenuItem menuItem119;
        private ToolStripMenuItem menuItem120;
        private ToolStripMenuItem menuItem121;
        private ToolStripMenuItem menuItem122;
        private ToolStripMenuItem menuItem123;
        private ToolStripMenuItem menuItem124;
        private ToolStripMenuItem menuItem125;
        private ToolStripMenuItem menuItem126;
        private ToolStripDropDownButton dropDownButton9;
        private ToolStripMenuItem menuItem127;
        private ToolStripMenuItem menuItem128;
        private ToolStripMenuItem menuItem129;
        private ToolStripMenuItem menuItem130;
        private ToolStripMenuItem menuItem131;
        private ToolStripMenuItem menuItem132;
        private ToolStripMenuItem menuItem133;
        private ToolStripMenuItem menuItem134;
        private ToolStripMenuItem menuItem135;
        private ToolStripMenuItem menuItem136;
        private ToolStripMenuItem menuItem137;
        private ToolStripMenuItem menuItem138;
        private ToolStripMenuItem menuItem139;
        private ToolStripMenuItem menuItem140;
        private ToolStripMenuItem menuItem141;
        private ToolStripDropDownButton dropDownButton10;
        private ToolStripMenuItem menuItem142;
        private ToolStripMenuItem menuItem143;
        private ToolStripMenuItem menuItem144;
        private ToolStripMenuItem menuItem145;
        private ToolStripMenuItem menuItem146;
        /// <summary>
        /// The only ToolStripLabel; it shows text on the tool strip and is not clickable like the
        /// buttons.
        /// </summary>
        private ToolStripLabel toolStripLabel1;
        private ToolStripMenuItem menuItem147;
        private ToolStripMenuItem menuItem148;
        private ToolStripMenuItem menuItem149;
        private ToolStripMenuItem menuItem150;
        private ToolStripMenuItem menuItem151;
        private ToolStripMenuItem menuItem152;
        private ToolStripMenuItem menuItem153;
        private ToolStripMenuItem menuItem154;
        private ToolStripMenuItem menuItem155;
        private ToolStripMenuItem menuItem156;
        private ToolStripMenuItem menuItem157;
        private ToolStripMenuItem menuItem158;
        private ToolStripMenuItem menuItem159;
        private ToolStripMenuItem menuItem160;
        private ToolStripMenuItem menuItem161;
        private ToolStripMenuItem menuItem162;
        private ToolStripMenuItem menuItem163;
        private ToolStripMenuItem menuItem164;
        private ToolStripMenuItem menuItem165;
        private ToolStripMenuItem menuItem166;
        private ToolStripMenuItem menuItem167;
        private ToolStripMenuItem menuItem168;
        private ToolStripMenuItem menuItem169;
        private ToolStripDropDownButton dropDownButton11;
        private ToolStripMenuItem menuItem170;
        private ToolStripMenuItem menuItem171;
        private ToolStripMenuItem menuItem172;
        private ToolStripMenuItem menuItem173;
        /// <summary>
        /// Orb menu items, orb recent items and orb option buttons are the ribbon's
        /// application-menu entries. They are declared here and through the rest of the file,
        /// between tabs and panels.
        /// </summary>
        private RibbonOrbMenuItem orbMenuItem1;
        private RibbonButton ribbonButton1;
        private RibbonPanel ribbonPanel1;
        private RibbonPanel ribbonPanel2;
        private RibbonPanel ribbonPanel3;
        private RibbonButton ribbonButton2;
        private RibbonPanel ribbonPanel4;
        private RibbonButton ribbonButton3;
        private RibbonPanel ribbonPanel5;
        private RibbonButton ribbonButton4;
        private RibbonButton ribbonButton5;
        private RibbonButton ribbonButton6;
        /// <summary>
        /// Written with its full name, which picks the Ribbon type in System.Windows.Forms over any
        /// type of the same name from the other imported namespaces.
        /// </summary>
        private System.Windows.Forms.Ribbon ribbon1;
        private RibbonButton ribbonButton7;
        private RibbonButton ribbonButton8;
        private RibbonButton ribbonButton9;
        private RibbonButton ribbonButton10;
        private RibbonButton ribbonButton11;
        private RibbonButton ribbonButton12;
        private RibbonButton ribbonButton13;
        private RibbonButton ribbonButton14;
        private RibbonButton ribbonButton15;
        private RibbonButton ribbonButton16;
        /// <summary>
        /// Ribbon fields run as tab, panels and buttons in turn. ribbonTab1 to ribbonTab12 are the
        /// tabs, and each RibbonPanel groups the buttons declared after it.
        /// </summary>
        private RibbonTab ribbonTab1;
        private RibbonPanel ribbonPanel6;
        private RibbonButton ribbonButton17;
        private RibbonButton ribbonButton18;
        private RibbonButton ribbonButton19;
        private RibbonPanel ribbonPanel7;
        private RibbonButton ribbonButton20;
        private RibbonButton ribbonButton21;
        private RibbonPanel ribbonPanel8;
        private RibbonButton ribbonButton22;
        private RibbonTab ribbonTab2;
        private RibbonPanel ribbonPanel9;
        private RibbonButton ribbonButton23;
        private RibbonButton ribbonButton24;
        private RibbonButton ribbonButton25;
        private RibbonButton ribbonButton26;
        private RibbonButton ribbonButton27;
        private RibbonTab ribbonTab3;
        private RibbonPanel ribbonPanel10;
        private RibbonButton ribbonButton28;
        private RibbonButton ribbonButton29;
        private RibbonButton ribbonButton30;
        private RibbonButton ribbonButton31;
        private RibbonPanel ribbonPanel11;
        private RibbonButton ribbonButton32;
        private RibbonButton ribbonButton33;
        private RibbonButton ribbonButton34;
        private RibbonButton ribbonButton35;
        private RibbonButton ribbonButton36;
        private RibbonButton ribbonButton37;
        private RibbonPanel ribbonPanel12;
        private RibbonButton ribbonButton38;
        private RibbonTab ribbonTab4;
        private RibbonPanel ribbonPanel13;
        private RibbonButton ribbonButton39;
        private RibbonButton ribbonButton40;
        private RibbonPanel ribbonPanel14;
        private RibbonButton ribbonButton41;
        private RibbonButton ribbonButton42;
        private RibbonButton ribbonButton43;
        private RibbonPanel ribbonPanel15;
        private RibbonButton ribbonButton44;
        private RibbonButton ribbonButton45;
        private RibbonButton ribbonButton46;
        private RibbonTab ribbonTab5;
        private RibbonPanel ribbonPanel16;
        private RibbonButton ribbonButton47;
        private RibbonButton ribbonButton48;
        private RibbonButton ribbonButton49;
        private RibbonPanel ribbonPanel17;
        private RibbonButton ribbonButton50;
        private RibbonButton ribbonButton51;
        private RibbonButton ribbonButton52;
        private RibbonButton ribbonButton53;
        private RibbonButton ribbonButton54;
        private RibbonPanel ribbonPanel18;
        private RibbonButton ribbonButton55;
        private RibbonTab ribbonTab6;
        private RibbonPanel ribbonPanel19;
        private RibbonButton ribbonButton56;
        private RibbonPanel ribbonPanel20;
        private RibbonButton ribbonButton57;
        private RibbonButton ribbonButton58;
        private RibbonButton ribbonButton59;
        private RibbonPanel ribbonPanel21;
        /// <summary>
        /// The only RibbonLabel; it shows text in its panel, unlike the RibbonButton fields around
        /// it.
        /// </summary>
        private RibbonLabel ribbonLabel1;
        private RibbonButton ribbonButton60;
        private RibbonOrbMenuItem orbMenuItem2;
        /// <summary>
        /// ribbonSeparator1 to ribbonSeparator4 divide groups of orb or ribbon items.
        /// </summary>
        private RibbonSeparator ribbonSeparator1;
        private RibbonOrbMenuItem orbMenuItem3;
        private RibbonOrbMenuItem orbMenuItem4;
        private RibbonOrbMenuItem orbMenuItem5;
        private RibbonOrbRecentItem orbRecentItem1;
        private RibbonOrbRecentItem orbRecentItem2;
        private RibbonSeparator ribbonSeparator2;
        private RibbonOrbMenuItem orbMenuItem6;
        private RibbonOrbMenuItem orbMenuItem7;
        private RibbonOrbMenuItem orbMenuItem8;
        /// <summary>
        /// orbOptionButton1 and orbOptionButton2 are the only RibbonOrbOptionButton fields.
        /// </summary>
        private RibbonOrbOptionButton orbOptionButton1;
        private RibbonSeparator ribbonSeparator3;
        private RibbonOrbOptionButton orbOptionButton2;
        private RibbonButton ribbonButton61;
        private RibbonButton ribbonButton62;
        private RibbonButton ribbonButton63;
        private RibbonButton ribbonButton64;
        private RibbonButton ribbonButton65;
        private RibbonButton ribbonButton66;
        private RibbonButton ribbonButton67;
        private RibbonButton ribbonButton68;
        private RibbonPanel ribbonPanel22;
        private RibbonButton ribbonButton69;
        private RibbonButton ribbonButton70;
        private RibbonButton ribbonButton71;
        private RibbonButton ribbonButton72;
        private RibbonPanel ribbonPanel23;
        private RibbonButton ribbonButton73;
        private RibbonButton ribbonButton74;
        private RibbonPanel ribbonPanel24;
        private RibbonButton ribbonButton75;
        private RibbonButton ribbonButton76;
        private RibbonButton ribbonButton77;
        private RibbonButton ribbonButton78;
        private RibbonButton ribbonButton79;
        private RibbonButton ribbonButton80;
        private RibbonButton ribbonButton81;
        private RibbonPanel ribbonPanel25;
        private RibbonButton ribbonButton82;
        private RibbonButton ribbonButton83;
        private RibbonButton ribbonButton84;
        private RibbonButton ribbonButton85;
        private RibbonButton ribbonButton86;
        private RibbonTab ribbonTab7;
        private RibbonPanel ribbonPanel26;
        private RibbonButton ribbonButton87;
        private RibbonButton ribbonButton88;
        private RibbonButton ribbonButton89;
        private RibbonButton ribbonButton90;
        private RibbonButton ribbonButton91;
        /// <summary>
        /// A standard WinForms TrackBar declared among the ribbon fields; its value range is
        /// whatever its setup gives it.
        /// </summary>
        private TrackBar trackBar1;
        private RibbonButton ribbonButton92;
        private RibbonButton ribbonButton93;
        private RibbonButton ribbonButton94;
        private RibbonButton ribbonButton95;
        private RibbonButton ribbonButton96;
        private RibbonButton ribbonButton97;
        private RibbonButton ribbonButton98;
        private RibbonButton ribbonButton99;
        private RibbonButton ribbonButton100;
        private RibbonTab ribbonTab8;
        private RibbonPanel ribbonPanel27;
        private RibbonButton ribbonButton101;
        private RibbonButton ribbonButton102;
        private RibbonButton ribbonButton103;
        private RibbonButton ribbonButton104;
        private RibbonPanel ribbonPanel28;
        private RibbonButton ribbonButton105;
        private RibbonButton ribbonButton106;
        private RibbonButton ribbonButton107;
        private RibbonButton ribbonButton108;
        private RibbonButton ribbonButton109;
        private RibbonButton ribbonButton110;
        private RibbonButton ribbonButton111;
        private RibbonButton ribbonButton112;
        private RibbonTab ribbonTab9;
        private RibbonPanel ribbonPanel29;
        private RibbonButton ribbonButton113;
        private RibbonPanel ribbonPanel30;
        private RibbonButton ribbonButton114;
        private RibbonTab ribbonTab10;
        private RibbonPanel ribbonPanel31;
        private RibbonButton ribbonButton115;
        private RibbonButton ribbonButton116;
        private RibbonButton ribbonButton117;
        private RibbonButton ribbonButton118;
        private RibbonPanel ribbonPanel32;
        private RibbonPanel ribbonPanel33;
        private RibbonButton ribbonButton119;
        private RibbonButton ribbonButton120;
        private RibbonButton ribbonButton121;
        /// <summary>
        /// The WinForms WebBrowser control, a separate type from the CefSharp browser types whose
        /// namespaces are imported above.
        /// </summary>
        private WebBrowser webBrowser1;
        private RibbonButton ribbonButton122;
        private RibbonButton ribbonButton123;
        private RibbonButton ribbonButton124;
        private RibbonButton ribbonButton125;
        private RibbonButton ribbonButton126;
        /// <summary>
        /// orbRecentItem1 to orbRecentItem6 are spread across the file and are all
        /// RibbonOrbRecentItem entries of the orb menu.
        /// </summary>
        private RibbonOrbRecentItem orbRecentItem3;
        private RibbonPanel ribbonPanel34;
        private RibbonButton ribbonButton127;
        private RibbonButton ribbonButton128;
        private RibbonOrbRecentItem orbRecentItem4;
        private RibbonButton ribbonButton129;
        private RibbonButton ribbonButton130;
        private RibbonPanel ribbonPanel35;
        private RibbonButton ribbonButton131;
        private RibbonButton ribbonButton132;
        private RibbonButton ribbonButton133;
        private RibbonButton ribbonButton134;
        private RibbonPanel ribbonPanel36;
        private RibbonButton ribbonButton135;
        private RibbonButton ribbonButton136;
        private RibbonButton ribbonButton137;
        private RibbonButton ribbonButton138;
        private RibbonButton ribbonButton139;
        private RibbonButton ribbonButton140;
        private RibbonButton ribbonButton141;
        private RibbonButton ribbonButton142;
        private RibbonButton ribbonButton143;
        private RibbonButton ribbonButton144;
        private RibbonButton ribbonButton145;
        private RibbonButton ribbonButton146;
        private RibbonButton ribbonButton147;
        private RibbonOrbRecentItem orbRecentItem5;
        private RibbonButton ribbonButton148;
        private RibbonButton ribbonButton149;
        private RibbonButton ribbonButton150;
        private RibbonButton ribbonButton151;
        /// <summary>
        /// ribbonTab11 owns ribbonPanel37 and the run of buttons after it; ribbonTab12 follows with
        /// no panel declared after it.
        /// </summary>
        private RibbonTab ribbonTab11;
        private RibbonPanel ribbonPanel37;
        private RibbonButton ribbonButton152;
        private RibbonButton ribbonButton153;
        private RibbonButton ribbonButton154;
        private RibbonButton ribbonButton155;
        private RibbonButton ribbonButton156;
        private RibbonButton ribbonButton157;
        private RibbonButton ribbonButton158;
        private RibbonButton ribbonButton159;
        private RibbonButton ribbonButton160;
        private RibbonButton ribbonButton161;
        private RibbonButton ribbonButton162;
        private RibbonButton ribbonButton163;
        private RibbonButton ribbonButton164;
        private RibbonButton ribbonButton165;
        private RibbonButton ribbonButton166;
        private RibbonButton ribbonButton167;
        private RibbonSeparator ribbonSeparator4;
        private RibbonTab ribbonTab12;
        private RibbonOrbRecentItem orbRecentItem6;
        private RibbonOrbMenuItem orbMenuItem9;
        /// <summary>
        /// The last two designer fields; like every control field above, they are null until
        /// created.
        /// </summary>
        private RibbonButton ribbonButton168;
        private RibbonButton ribbonButton169;
    }

}
