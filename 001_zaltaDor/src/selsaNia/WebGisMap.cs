/*
 * Declares the fields, events and coordinate-system enum of a partial map class that pairs an
 * embedded Chromium browser with an HTTP server, WinForms controls and a CGCS2000 coordinate
 * converter. The static members are shared by every instance, while the rest is per-instance
 * state.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using CefSharp.WinForms;
using CoordConvert;

namespace selsaNia
{
    public partial class WebGisMap
    {
        public bool isGmodel;
        public ChromiumWebBrowser cwb;

        public HttpServer.HttpServer hs;

        public Panel panel;
        public Label label;
        private Button mapButton;

        public GSCoordConvertionClass_2000 cgcs;
        /// <summary>
        /// Being static, this converter is one value for every instance, unlike the instance field
        /// cgcs above.
        /// </summary>
        public  static GSCoordConvertionClass_2000 Cgcs;

        public string mgBLH;
        public string mgXYZ;

        public int port;
        public bool isInite;
        /// <summary>
        /// Static, so one setting applies to every instance; it starts false.
        /// </summary>
        public static bool isZHmodel = false;

        /// <summary>
        /// An enum field starts at zero, so before any assignment ZBX reads as Cgcs2000.
        /// </summary>
        public WebGisMap.coordtype ZBX;

        public List<Exifinf.ExifinfClass> picList;
        private string picTempDir;
        /// <summary>
        /// Created once when the class is first used, then shared by all instances.
        /// </summary>
        public static zaltaDor.picForm picF = new zaltaDor.picForm();


        public static zaltaDor.Form1 mainF;

        private Exifinf.ExifinfClass currentPic;
        private long lastTick;
        /// <summary>
        /// Static, so any lock taken on this object is shared across every instance.
        /// </summary>
        private static object syncRoot = new object();
        private string pendingCommand;

        public bool isWireframe;

        public event MouseMoveH MouseMove;

        public string CamerPos;
        public decimal lookGCH;
        public bool isTiSiPt;
        public bool isLaberV;
        private List<string> pointNames;
        /// <summary>
        /// A separate static lock, so code locking here does not contend with code locking on
        /// syncRoot.
        /// </summary>
        private static object pointLock = new object();
        public bool isDomView;
        private double viewHeight;
        private bool isBusy;
        private bool isLoaded;
        private string lastResult;
        public double JNxx;
        private bool isRotating;
        public int yh_ptCN;
        public int yh_ptCNXX;
        public int initeCN;
        public bool iskml;

        public event MouseLeftckH MouseLeftck;


        public double mgH;
        public double tsR;
        public List<string> ptlist;

        public event MouseLEFT_DOUBLE_CLICKHH MouseLEFT_DOUBLE_CLICK;

        public double mHH;

        public event MouseRightckH MouseRightck;

        private string tileHeightResult;
        private List<string> tileHeightList;
        private float clipHeight;
        private float clipAngle;
        public double JNXK;
        private bool isClipping;

        public event KeyDownHandler KeyDownEvent;

        /// <summary>
        /// Until assigned, this holds default(Color), which equals Color.Empty.
        /// </summary>
        public Color BackColor;
        private string tileCenter;
        private string tileUrl;
        private string tileDir;
        private bool isHorizontalClip;
        private bool isVerticalClip;
        private double clipOffsetX;
        private double clipOffsetY;
        private bool isFpsShown;
        private bool isGlobeShown;
        private string loadedUrl;

        /// <summary>
        /// Stored as a byte, with explicit values 0 to 2.
        /// </summary>
        public enum coordtype : byte
        {
            Cgcs2000 = 0,
            china80 = 1,
            Wgs84 = 2,
        }
    }
}
