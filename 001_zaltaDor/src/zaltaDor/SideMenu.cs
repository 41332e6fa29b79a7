/*
 * Builds a vertical button menu inside a given panel. One constructor creates a fixed number of
 * placeholder buttons, each in its own top-docked 50-pixel panel, and keeps both in parallel
 * lists. The other reads a JSON file, uses the first constructor to make one slot per "BT" entry,
 * and then fills in each shown entry. It hides the other entries and nests sub-buttons under
 * entries that have a "cn" count.
 */
using System;
using System.IO;
using System.Linq;
using System.Drawing;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Windows.Forms;

namespace zaltaDor {
    public partial class SideMenu {
        //用于组成功能的menu panel
        public List<Button> btlist;
        /// <summary>
        /// Parallel to btlist: plist[n] is the panel that holds btlist[n].
        /// </summary>
        public List<Panel> plist;
        public Panel Mpanl;
        public int PanelCount;
        public Form1 OwnerForm;
        public SideMenu(Panel p, int cn) {
            btlist = new List<Button>();
            plist = new List<Panel>();
            Mpanl = p; PanelCount = cn;
            //cn buttons
            for (int n = 0; n < PanelCount; n++) {
                Button bt = new Button();
                bt.Text = "NULL"; bt.BackColor = Color.FromArgb(230, 230, 230);
                bt.Margin = new Padding(0);
                bt.FlatStyle = FlatStyle.Flat;
                bt.FlatAppearance.BorderSize = 0;
                btlist.Add(bt);
                // Each button sits in its own panel, so hiding or expanding an entry only changes
                // that panel's height.
                Panel pbt = new Panel(); pbt.Dock = DockStyle.Top;
                pbt.Controls.Add(bt); pbt.Height = 50;
                plist.Add(pbt);
                Mpanl.Controls.Add(pbt);
            }
        }

        //初始化the Menu
        public SideMenu(Panel p, string bmF, Form1 f) {
            OwnerForm = f;
            string Pro = File.ReadAllText(bmF);
            JObject yhD = (JObject)JsonConvert.DeserializeObject(Pro);
            var bCN = yhD["BT"].Count();
            // Control creation is left to the count constructor, which already adds every slot
            // panel to p; this instance then adopts its lists.
            var baseMenu = new SideMenu(p, bCN);
            btlist = baseMenu.btlist; plist = baseMenu.plist; Mpanl = p; PanelCount = bCN;
            var yCN = 0;
            for (var n = 0; n < PanelCount; n++) {
                var bt = btlist[n];
                var pbt = plist[n];
                pbt.Height = 50;
                var yD = yhD["BT"][n];
                // The entry is shown only when the text is exactly "true"; otherwise its panel
                // collapses to height 0.
                if (yD["show"].ToString() == "true") {
                    yCN++;
                    bt.Text = yD["text"].ToString();
                    bt.Tag = yD["info"].ToString();
                    //判断是否存在下拉配置
                    if (yD["cn"] != null) {
                        // The 50-pixel top padding keeps the header button visible above the
                        // stacked sub-button panels.
                        pbt.Padding = new Padding(0, 50, 0, 0);
                        bt.Cursor = Cursors.Hand;
                        // int.Parse throws on non-integer text, and "cz" must hold at least cn
                        // items.
                        var cn = int.Parse(yD["cn"].ToString());
                        for (var i = 0; i < cn; i++) {
                            var zD = yD["cz"][i];
                            var sbt = new Button();
                            sbt.Text = zD["text"].ToString();
                            sbt.BackColor = Color.FromArgb(230, 230, 230);//230
                            sbt.Margin = new Padding(0);
                            sbt.FlatStyle = FlatStyle.Flat;
                            sbt.FlatAppearance.BorderSize = 0;
                            sbt.Cursor= Cursors.Hand;
                            sbt.Tag = zD["cmd"].ToString();
                            var spbt = new Panel();
                            spbt.Dock = DockStyle.Top; spbt.Height = 50;
                            spbt.Controls.Add(sbt);
                            pbt.Controls.Add(spbt); yCN++;
                            sbt.Show();
                            sbt.Click += BT_Click;
                        }
                        if (yD["expand"].ToString() == "true") { //默认展开
                            // Expanded height covers the header plus each child, e.g. cn=3 gives
                            // 50*4=200.
                            pbt.Height = 50 * (cn + 1); bt.BackColor = Color.FromArgb(200, 200, 200);
                        } else {
                            pbt.Height = 50;//收缩
                        }
                        // yCN counts shown buttons and sub-buttons so far, so a first shown entry
                        // with 2 children is named "label3".
                        bt.Click += BT_Click1;
                        //bt命名规则 label{yCN}
                        bt.Name = "label" + yCN;
                    }
                    //没有下拉配置
                    else {
                        bt.Click += BT_Click;
                    }
                    bt.Show();
                } else {
                    pbt.Height = 0;
                }
            }
        }
    }
}
