/*
 * Builds the admin window from two static registries shared by every window: RegisterCallback and
 * RegisterPanel fill them, GetItems filters them for one level, and ShowAdmin turns each entry
 * into a gallery item, keeps a map from gallery item back to entry, then blocks in ShowDialog. A
 * click looks its item up in that map and either runs the callback or creates, shows and disposes
 * a panel, while CLOSE only sets DialogResult, which ends the modal loop.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SeltaTro.Controls;

namespace SeltaTro.Forms
{
    /// <summary>
    /// The admin window: a gallery of the callbacks and panels registered for one AdminGroup.
    /// SuperAdmin sees them all; any other level sees those registered with that level, but no
    /// Hidden panel.
    /// </summary>
    public class AdminDialog : Form
    {
        /// <summary>
        /// The callback gets its own entry, so one method registered for several entries can tell
        /// which one was picked.
        /// </summary>
        public delegate void AdminCallback(AdminPageItem item);

        /// <summary>
        /// Process-wide and never cleared here; the order of registration is the order of display.
        /// </summary>
        private static List<AdminPageItem> Callbacks = new List<AdminPageItem>();
        /// <summary>
        /// Types rather than instances are kept, so every listing and every click creates fresh
        /// panels.
        /// </summary>
        private static List<Type> Panels = new List<Type>();

        private SeltaTro.Controls.Label3D label3D1;
        private SeltaTro.Controls.GalleryControl galleryControl1;
        private SeltaTro.Controls.ImageButton imageButton1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Per-window map from gallery item to entry, filled in ShowAdmin and read on each click.
        /// </summary>
        private Dictionary<GalleryItem, AdminPageItem> Pages = new Dictionary<GalleryItem, AdminPageItem>();

        public AdminDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Duplicates are not refused here; AddItem drops them later, when a level's list is built.
        /// </summary>
        public static void RegisterCallback(string group, string caption, AdminGroup mode, Image icon, AdminCallback callback)
        {
            AdminPageItem item = new AdminPageItem();
            item.Group = group;
            item.Caption = caption;
            item.Mode = mode;
            item.Icon = icon;
            item.Callback = callback;
            Callbacks.Add(item);
        }

        /// <summary>
        /// type is an AdminPanel with a parameterless constructor; registering it again does
        /// nothing.
        /// </summary>
        public static void RegisterPanel(Type type)
        {
            if (!Panels.Contains(type))
                Panels.Add(type);
        }

        /// <summary>
        /// The entries that level sees, callbacks first, in the order registered. Each panel type
        /// is created to read its Caption, Icon, Mode and Hidden; a hidden panel is listed for
        /// SuperAdmin only. An entry whose group and caption are already listed is left out, so a
        /// callback that several scales, or several levels, register shows once and the first one
        /// runs.
        /// </summary>
        public static List<AdminPageItem> GetItems(AdminGroup level)
        {
            List<AdminPageItem> items = new List<AdminPageItem>();
            foreach (AdminPageItem item in Callbacks)
            {
                // SuperAdmin takes every callback whatever its Mode; other levels need an exact
                // match.
                if (level == AdminGroup.SuperAdmin || item.Mode == level)
                    AddItem(items, item);
            }
            foreach (Type type in Panels)
            {
                // The instance exists only to read its properties and is disposed at the end of
                // the using; a type without a parameterless constructor makes Activator throw, and
                // the exception leaves GetItems and ShowAdmin.
                using (AdminPanel panel = (AdminPanel)Activator.CreateInstance(type))
                {
                    // SuperAdmin passes over Hidden as well, so a hidden Calibration panel is
                    // listed for SuperAdmin and for nobody else.
                    if (level == AdminGroup.SuperAdmin || (!panel.Hidden && panel.Mode == level))
                    {
                        AdminPageItem item = new AdminPageItem();
                        item.Group = panel.GroupName;
                        item.Caption = panel.Caption;
                        item.Mode = panel.Mode;
                        item.Icon = panel.Icon;
                        item.PanelType = type;
                        AddItem(items, item);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// A linear scan over what is already listed, so the first entry with a given group and
        /// caption wins; string == compares ordinally and case-sensitively, and two null captions
        /// count as equal.
        /// </summary>
        private static void AddItem(List<AdminPageItem> items, AdminPageItem item)
        {
            foreach (AdminPageItem listed in items)
            {
                if (listed.Group == item.Group && listed.Caption == item.Caption)
                    return;
            }
            items.Add(item);
        }

        /// <summary>
        /// Shows the entries for level until CLOSE is pressed. Blocks until the window closes.
        /// </summary>
        public static void ShowAdmin(AdminGroup level)
        {
            AdminDialog ad = new AdminDialog();
            try
            {
                // The heading shows the level's enum name, such as Calibration.
                ad.label3D1.Text = level.ToString();
                foreach (AdminPageItem page in GetItems(level))
                {
                    GalleryItem item = new GalleryItem();
                    item.Caption = page.Caption;
                    item.Image = page.Icon;
                    ad.galleryControl1.Items.Add(item);
                    ad.Pages.Add(item, page);
                }
                // Blocks until imageButton1_Click sets DialogResult.
                ad.ShowDialog();
            }
            finally
            {
                // A form shown with ShowDialog is not disposed when it closes.
                ad.Dispose();
            }
        }

        /// <summary>
        /// Runs the entry's callback, or shows a new instance of its panel and disposes it after.
        /// </summary>
        private void galleryControl1_ItemClicked(object sender, GalleryItem item)
        {
            try
            {
                // The indexer throws if the item did not come from this window's map; the catch
                // below shows that error like any other.
                AdminPageItem page = Pages[item];
                if (page.Callback != null)
                {
                    page.Callback(page);
                }
                else
                {
                    // A new instance on each click, disposed once ShowPanel returns, so a panel
                    // keeps no state between clicks.
                    using (PopupPanel panel = (PopupPanel)Activator.CreateInstance(page.PanelType))
                    {
                        PopupDlg.ShowPanel(panel);
                    }
                }
            }
            catch (Exception error)
            {
                // An error in a callback or panel is shown and the admin window stays open.
                ErrorDialog.ShowException(error);
            }
        }

        private void imageButton1_Click(object sender, EventArgs e)
        {
            // Setting DialogResult on a modal form closes it; ShowAdmin's finally then disposes
            // it.
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Clean up resources
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            this.label3D1 = new SeltaTro.Controls.Label3D();
            this.galleryControl1 = new SeltaTro.Controls.GalleryControl();
            this.imageButton1 = new SeltaTro.Controls.ImageButton();
            this.SuspendLayout();
            // 
            // label3D1
            // 
            this.label3D1.BackColor = System.Drawing.Color.Transparent;
            this.label3D1.BorderColor = System.Drawing.Color.Black;
            this.label3D1.BorderWidth = 0;
            this.label3D1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label3D1.Font = new System.Drawing.Font("Tahoma", 20F, System.Drawing.FontStyle.Bold);
            this.label3D1.ForeColor = System.Drawing.Color.White;
            this.label3D1.HighlightColor = System.Drawing.Color.White;
            this.label3D1.Location = new System.Drawing.Point(0, 0);
            this.label3D1.Name = "label3D1";
            this.label3D1.Offset = 1;
            this.label3D1.Rotation = 0;
            this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
            this.label3D1.Size = new System.Drawing.Size(640, 50);
            this.label3D1.TabIndex = 0;
            this.label3D1.Text = "Admin";
            this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleCenter;
            this.label3D1.TextStyle = SeltaTro.TextStyle.RecessedShadow;
            this.label3D1.UseTheme = true;
            // 
            // galleryControl1
            // 
            this.galleryControl1.ArrowColor = System.Drawing.Color.Black;
            this.galleryControl1.ArrowColorDisabled = System.Drawing.Color.DarkGray;
            this.galleryControl1.ArrowColorPressed = System.Drawing.Color.Green;
            this.galleryControl1.BorderColor = System.Drawing.Color.Black;
            this.galleryControl1.BorderWidth = 0;
            this.galleryControl1.ButtonBorderColor = System.Drawing.Color.Transparent;
            this.galleryControl1.ButtonBorderWidth = 1;
            this.galleryControl1.ButtonColor = System.Drawing.Color.White;
            this.galleryControl1.ButtonColorPressed = System.Drawing.Color.LightGray;
            this.galleryControl1.Columns = 3;
            this.galleryControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.galleryControl1.ForeColor = System.Drawing.Color.Black;
            this.galleryControl1.GradientEnd = System.Drawing.Color.DarkBlue;
            this.galleryControl1.GradientStart = System.Drawing.Color.RoyalBlue;
            this.galleryControl1.HighlightColor = System.Drawing.Color.White;
            this.galleryControl1.Images = null;
            this.galleryControl1.Location = new System.Drawing.Point(0, 50);
            this.galleryControl1.MultiSelect = false;
            this.galleryControl1.Name = "galleryControl1";
            this.galleryControl1.Rows = 2;
            this.galleryControl1.SelectedPage = 0;
            this.galleryControl1.ShadowColor = System.Drawing.Color.Empty;
            this.galleryControl1.ShadowDepth = 0;
            this.galleryControl1.Size = new System.Drawing.Size(640, 376);
            this.galleryControl1.Spacing = 4;
            this.galleryControl1.TabIndex = 1;
            this.galleryControl1.Text = "galleryControl1";
            this.galleryControl1.TextColor = System.Drawing.Color.Black;
            this.galleryControl1.TextColorPressed = System.Drawing.Color.Black;
            this.galleryControl1.TextStyle = SeltaTro.TextStyle.Normal;
            this.galleryControl1.UseTheme = false;
            this.galleryControl1.ItemClicked += new SeltaTro.Controls.GalleryControl.ItemClickedHandler(this.galleryControl1_ItemClicked);
            // 
            // imageButton1
            // 
            this.imageButton1.BackColor = System.Drawing.Color.Transparent;
            this.imageButton1.BorderColor = System.Drawing.Color.Black;
            this.imageButton1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.imageButton1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.imageButton1.ForeColor = System.Drawing.Color.White;
            this.imageButton1.GradientEnd = System.Drawing.Color.DodgerBlue;
            this.imageButton1.GradientStart = System.Drawing.Color.RoyalBlue;
            this.imageButton1.Image = null;
            this.imageButton1.ImageName = null;
            this.imageButton1.Location = new System.Drawing.Point(0, 426);
            this.imageButton1.Name = "imageButton1";
            this.imageButton1.Radius = ((short)(16));
            this.imageButton1.ShadowColor = System.Drawing.Color.DimGray;
            this.imageButton1.ShadowDepth = 4;
            this.imageButton1.Size = new System.Drawing.Size(640, 54);
            this.imageButton1.TabIndex = 2;
            this.imageButton1.Text = "CLOSE";
            this.imageButton1.TextPosition = SeltaTro.TextAlignment.Center;
            this.imageButton1.TextStyle = SeltaTro.TextStyle.LowerRaised;
            this.imageButton1.UseTheme = true;
            this.imageButton1.Click += new System.EventHandler(this.imageButton1_Click);
            // 
            // AdminDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.DarkBlue;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.ControlBox = false;
            this.Controls.Add(this.galleryControl1);
            this.Controls.Add(this.label3D1);
            this.Controls.Add(this.imageButton1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "AdminDialog";
            this.Text = "AdminDialog";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.ResumeLayout(false);
        }
    }
}
