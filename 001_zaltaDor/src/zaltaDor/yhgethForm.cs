using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace zaltaDor
{
    /// <summary>
    /// This window converts position data and is tied to a WebGisMap through showDD.
    /// </summary>
    public class yhgethForm : System.Windows.Forms.Form
    {
        private string[] fileLines;

        private selsaNia.WebGisMap webGis;

        private bool isRunning;

        /// <summary>
        /// totalCount and doneCount are longs, so large line counts do not overflow an int.
        /// </summary>
        private long totalCount;

        private long doneCount;

        private double progress;

        private static double scale;

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button okButton;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.Label label2;

        private System.Windows.Forms.ComboBox comboBox1;

        private System.Windows.Forms.ComboBox comboBox2;

        private System.Windows.Forms.Label label3;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public yhgethForm()
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void yhgethForm_Load(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void showDD(selsaNia.WebGisMap wg)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void yhgethForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void okButton_Click(object sender, EventArgs e)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RunConversion()
        {
        }

        /// <summary>
        /// fntxt, lint and bint are passed straight in by the caller. The result is one string per
        /// converted entry.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public List<string> POSE2BLH(string fntxt, int lint, int bint)
        {
            return default(List<string>);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void InitializeComponent()
        {
        }
    }
}
