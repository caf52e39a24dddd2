/*
 * Shows a full-screen, topmost message through one shared form that is hidden rather than closed,
 * so the same window is reused for every message. ShowMessage and HideMessage can be called from
 * any thread, and when the caller is not on the form's thread they call themselves again through
 * Invoke. A message stays up until HideMessage runs or the user holds a press on the text for five
 * seconds.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SeltaTro.Controls;
using SeltaTro;
using System.Diagnostics;

namespace SeltaTro.Forms
{
	/// <summary>
	/// Full-screen message dialog.
	/// </summary>
	public class MsgDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// Built when the type is first used, so its handle belongs to that thread; ShowMessage and
		/// HideMessage always act on this form.
		/// </summary>
		private static MsgDlg _Instance = new MsgDlg();
		public delegate void ShowMessageHandler(string Msg);
		public delegate void HideMessageHandler();

		private SeltaTro.Controls.Label3D label3D1;
		private System.Windows.Forms.Timer timer1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		private void InitializeComponent()
		{
			this.label3D1 = new SeltaTro.Controls.Label3D();
			this.timer1 = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// label3D1
			// 
			this.label3D1.BackColor = System.Drawing.Color.Transparent;
			this.label3D1.BorderColor = System.Drawing.Color.Black;
			this.label3D1.BorderWidth = 0;
			this.label3D1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label3D1.Font = new System.Drawing.Font("Arial", 48F, System.Drawing.FontStyle.Regular);
			this.label3D1.ForeColor = System.Drawing.Color.Black;
			this.label3D1.HighlightColor = System.Drawing.Color.White;
			this.label3D1.Location = new System.Drawing.Point(0, 0);
			this.label3D1.Name = "label3D1";
			this.label3D1.Offset = 1;
			this.label3D1.Rotation = 0;
			this.label3D1.ShadowColor = System.Drawing.Color.DimGray;
			this.label3D1.Size = new System.Drawing.Size(640, 480);
			this.label3D1.TabIndex = 0;
			this.label3D1.Text = "label3D1";
			this.label3D1.TextPosition = SeltaTro.TextAlignment.MiddleCenter;
			this.label3D1.TextStyle = SeltaTro.TextStyle.Shadowed;
			this.label3D1.UseTheme = true;
			this.label3D1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label3D1_MouseDown);
			this.label3D1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label3D1_MouseUp);
			// 
			// timer1
			// 
			this.timer1.Interval = 5000;
			this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
			// 
			// MsgDlg
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.Color.White;
			this.ClientSize = new System.Drawing.Size(640, 480);
			this.ControlBox = false;
			this.Controls.Add(this.label3D1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "MsgDlg";
			this.Text = "MsgDlg";
			this.TopMost = true;
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MsgDlg_Closing);
			this.ResumeLayout(false);
		}
		#region Member Functions 

		
		public static MsgDlg Instance
		{
			get { return _Instance; }
		}
		#endregion


		/// <summary>
		/// The handle is made here, on the thread that builds the form, so that calls from other
		/// threads are marshalled to it from the first message on.
		/// </summary>
		public MsgDlg()
		{
			InitializeComponent();
			CreateHandle();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void label3D1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Pressing starts the 5000 ms timer, and releasing before it fires stops it, so only a
			// press held for five seconds hides the dialog.
			timer1.Enabled=true;
		}

		private void label3D1_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			timer1.Enabled=false;
		}

		private void timer1_Tick(object sender, System.EventArgs e)
		{
			try
			{
				timer1.Enabled=false;
				this.Hide();
			}
			catch
			{
			}
		}

		private void MsgDlg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling keeps the shared form alive, so a close request only hides it.
			e.Cancel=true;
			this.Hide();
		}

		public void ShowMessage(String Msg)
		{
			try
			{
				if (this.InvokeRequired == true)
				{
					// Invoke waits until the form's thread has run ShowMessage again with the same
					// text, where InvokeRequired is false.
					this.Invoke(new ShowMessageHandler(ShowMessage), new object[]{Msg});
				}
				else
				{
					_Instance.label3D1.Text = Msg;
					_Instance.Show();
				}
			}
			catch (Exception e)
			{
				// Failures go to Trace and are not passed to the caller.
				Trace.WriteLine(e.ToString());
			}
		}


		public void HideMessage()
		{
			try
			{
				if (this.InvokeRequired == true)
				{
					this.Invoke(new HideMessageHandler(HideMessage));
				}
				else
				{
					_Instance.Hide();
				}
			}
			catch (Exception e)
			{
				Trace.WriteLine(e.ToString());
			}
		}		
	}
}
