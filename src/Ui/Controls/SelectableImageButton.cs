/*
 * A button that paints its own face from resource bitmaps picked by its selected state, hover
 * state and size. A transparent label docked over the whole button shows the text and receives the
 * mouse, so its handlers pass hover, enter, leave and click on to the button. Clicking an
 * interactive button whose Tag parses as an integer selects it. Only SetSelected(false) clears
 * that.
 */
using BovadaHandConverter;
using BovadaHandConverter.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


namespace Ui.Controls
{
    class SelectableImageButton : Button
    {
        /// <summary>
        /// When false, hover colouring and click selection are skipped. SetInteractive keeps this
        /// in step with the text colour.
        /// </summary>
        public bool IsInteractive;
        /// <summary>
        /// OnPaint reads this. Writing the field directly skips the repaint that SetSelected does.
        /// </summary>
        public bool selected;
        /// <summary>
        /// Set by label enter and leave. It picks the hover face in OnPaint.
        /// </summary>
        bool hovered;
        /// <summary>
        /// Covers the button, so it gets mouse input first.
        /// </summary>
        Label label;
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public SelectableImageButton()
        {
            global::Initialization.Initializer.Touch();
            this.IsInteractive = true;
            // Must run before SetTooltip, since it creates the tooltip.
            this.InitializeComponent();
            this.label = new Label();
            this.Controls.Add(this.label);
            this.label.BackColor = System.Drawing.Color.Transparent;
            this.label.Location = new Point(0, 0);
            this.label.Size = this.Size;
            // Holds only until the first paint, which copies Text into the label.
            this.label.Text = global::StringTable.StringTable.mA9PHmqYTe(24526) + Environment.NewLine + global::StringTable.StringTable.mA9PHmqYTe(24542);
            this.label.TextAlign = ContentAlignment.MiddleCenter;
            // Fill keeps the label the button's size after resizes, unlike the fixed Size set
            // above.
            this.label.Dock = DockStyle.Fill;
            this.label.MouseEnter += new EventHandler(this.Label_MouseEnter);
            this.label.MouseLeave += new EventHandler(this.Label_MouseLeave);
            this.label.MouseClick += new MouseEventHandler(this.Label_MouseClick);
            this.label.MouseHover += new EventHandler(this.Label_MouseHover);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Label_MouseHover(object sender, EventArgs e)
        {
            // Re-raised so MouseHover handlers on the button still fire.
            this.OnMouseHover(e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Label_MouseClick(object sender, MouseEventArgs e)
        {
            if (!this.Enabled)
            {
                return;
            }
            // Click fires for any click on an enabled button, even when no selection follows.
            base.OnClick(e);
            int tagToSelect = 0;
            // Tag "3" selects the button. A null Tag or one like "a" only raises Click.
            if (!this.IsInteractive || this.Tag == null || !int.TryParse(this.Tag.ToString(), out tagToSelect))
            {
                return;
            }

            this.SetSelected(true);
            // Cleared so that after a later deselection the normal face shows, not the hover face.
            this.hovered = false;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetInteractive(bool show)
        {
            // While grey, enter and leave leave the colour alone.
            this.label.ForeColor = show ? Color.Black : Color.Gray;
            this.IsInteractive = show;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool GetSelected()
        {
            return this.selected;
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void SetSelected(bool selected)
        {
            this.selected = selected;
            // Refresh repaints at once, so the new face shows without waiting.
            this.Refresh();
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Label_MouseLeave(object sender, EventArgs e)
        {
            if (!this.Enabled || !this.IsInteractive)
            {
                return;
            }
            // OnPaint turns this white again while the button is selected.
            this.label.ForeColor = Color.Black;
            this.hovered = false;
            this.OnMouseLeave(e);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal void SetTooltip(string desc)
        {
            // Set on both, because the pointer is over the label almost everywhere.
            this.toolTip.SetToolTip(this, desc);
            this.toolTip.SetToolTip(this.label, desc);
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void Label_MouseEnter(object sender, EventArgs e)
        {
            if (!this.Enabled || !this.IsInteractive)
            {
                return;
            }
            this.label.ForeColor = Color.White;
            this.hovered = true;
            this.OnMouseEnter(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // 40x40 selected gives button_select_small, 100x30 selected button_press. A 45x80 face
            // is button_normal_small at rest but button_select when hovered. Any width of 260 or
            // more gives a big face unless selected.
            Bitmap face = this.GetSelected() ? ((this.Width <= 50 && this.Height <= 50) ? Resources.button_select_small : Resources.button_press)
                : (this.hovered ? ((this.Width < 260) ? (this.Width <= 50 && this.Height <= 50 ? Resources.button_select_small : (this.Width <= 20 ? Resources.button_select_ver : Resources.button_select)) : Resources.button_select_big)
                : ((this.Width < 260) ? (this.Width <= 20 ? Resources.button_normal_vert : (this.Width < 50 ? Resources.button_normal_small : Resources.button_normal)) : Resources.button_normal_big));
            this.label.ForeColor = this.GetSelected() ? Color.White : this.label.ForeColor;
            e.Graphics.DrawImage(face, 0, 0, this.Width, this.Height);
            if (this.BackgroundImage != null)
            {
                // Centred at half width and two thirds height, so 120x60 draws at (30,10) sized
                // 60x40.
                e.Graphics.DrawImage(this.BackgroundImage, this.Width / 2 - this.Width / 4, this.Height / 2 - (this.Height * 2) / 6, this.Width / 2, (this.Height * 2) / 3);
            }
            // Changes to Text reach the label only on the next paint.
            this.label.Text = this.Text;
        }
        private ToolTip toolTip;
        private IContainer components = null;

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // The container owns the tooltip, so disposing it disposes the tooltip too.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

		/// <summary>
		/// Creates the tooltip inside the components container and sets an 8.25 point font.
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			this.components = new global::System.ComponentModel.Container();
			this.toolTip = new global::System.Windows.Forms.ToolTip(this.components);
			base.SuspendLayout();
			this.Font = new global::System.Drawing.Font(global::StringTable.StringTable.mA9PHmqYTe(14962), 8.25f, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 204);
			base.ResumeLayout(false);
		}
	}
}
