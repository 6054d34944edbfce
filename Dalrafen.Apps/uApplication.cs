/*
 * Builds a grid of launcher buttons from the app list in the apps\app.config profile under the
 * startup path. Load loads each listed assembly by reflection and creates the named Appbase type.
 * It keeps only apps that the caller's predicate accepts. Each button stores its app in Tag, so a
 * click can call that app's Open. GetAppsCount reads the same list but loads nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Reflection;
using BradaTia.Windows.Forms;
using Dalrafen;

namespace Dalrafen.Apps
{
	public class uApplication : System.Windows.Forms.UserControl
	{
		#region Controls
		private BradaTia.Windows.Forms.ucPanel ucPanel1;
		private System.ComponentModel.IContainer components = null;
		#endregion

		/// <summary>
		/// Returns how many buttons were added. Entries that fail to load, do not yield an
		/// instance, or are rejected by appEnabled are skipped silently. Buttons from an earlier
		/// call stay in the panel, and new ones are laid out again from the first cell.
		/// </summary>
		public int Load( Predicate< Appbase > appEnabled )
		{
            int count = 0;

            BradaTia.Profile.iProfile profile = new BradaTia.Profile.iProfile( string.Format( "{0}\\apps\\app.config", ApplicationEx.StartupPath ) );

            // Subapps is a comma-separated list of section names. Each section supplies its own
            // Type, Assembly and Visible keys.
            string appSet = profile.GetValue( "apps", "Subapps" );

            if ( !string.IsNullOrEmpty( appSet ) )
            {
                string[] sub = appSet.Split( ',' );

                if ( sub != null && sub.Length > 0 )
                {
                    for (int i=0; i<sub.Length; i++)
                    {
                        string type = profile.GetValue( sub[i], "Type" );
                        string assemblyFile = profile.GetValue( sub[i], "Assembly" );
                        // Visible must parse as a boolean. bool.Parse sits outside the try block,
                        // so an unparsable value propagates out of Load.
                        bool visible = bool.Parse( profile.GetValue( sub[i], "Visible" ) );

                        string assemblyPath = string.Format( "{0}\\{1}", ApplicationEx.StartupPath, assemblyFile );

                        #region Profibus 選項檢查

                        // The Profibus app is listed only when the instrument reports the PROFIBUS
                        // feature.
                        if ( assemblyFile == "Dalrafen.Apps.Profibus.dll" )
                        {
                            if ( !BradaTia.Instrument.Features.Entity.PROFIBUS )
                            {
                                continue;
                            }
                        }

                        #endregion

                        Appbase app = null;

                        if ( visible && System.IO.File.Exists( assemblyPath ) )
                        {
                            try
                            {
                                Assembly dll = Assembly.LoadFrom( assemblyPath );

                                // CreateInstance returns null when the type name is not found in
                                // the assembly. If it finds a type that is not an Appbase, the
                                // cast throws, and the catch below skips the entry.
                                app = (Appbase)dll.CreateInstance( type );
                                
                                if ( app == null )
                                    continue;

                                if ( !appEnabled( app ) )
                                    continue;
                            }
                            catch
                            {
                                // Load failures, cast failures and exceptions thrown by the
                                // predicate all drop just this entry.
                                continue;
                            }
                            
                            ucButton ub = new ucButton();

                            ub.Size = new Size( 198, 136 );
                            // The grid is four columns wide, with 198 px between columns and 135
                            // px between rows, offset 1 px. For example, count 5 gives column
                            // 5%4=1 and row 5/4=1, so the button sits at (199, 136).
                            ub.Location = new Point( 1 + ( 198 * ( count % 4 ) ), 1+( 135 * ( count / 4 ) ) );
                            ub.Image = app.Image;
                            ub.ActiveImage = app.ActiveImage;
                            // ub_Click reads the app back from Tag.
                            ub.Tag = app;
                            ub.Font = this.Font;
                            ub.IsBottomCenterAlignment = true;
                            ub.ForeColor = Color.White;
                            ub.Text = app.AppName;
                                
                            ub.Click += new EventHandler( ub_Click );

                            ucPanel1.Controls.Add( ub );

                            // The counter advances only for buttons actually added, so skipped
                            // entries leave no gaps in the grid.
                            count++;
                        }
                    }
                }
            }

            return count;
		}	
        /// <summary>
        /// Applies the same config, Visible and Profibus checks as Load, plus a file-existence
        /// check. It does not load assemblies or apply a predicate, so it can exceed what Load
        /// returns.
        /// </summary>
        public static int GetAppsCount()
        {
            int count = 0;

            BradaTia.Profile.iProfile profile = new BradaTia.Profile.iProfile( string.Format( "{0}\\apps\\app.config", ApplicationEx.StartupPath ) );

            string appSet = profile.GetValue( "apps", "Subapps" );

            if ( !string.IsNullOrEmpty( appSet ) )
            {
                string[] sub = appSet.Split( ',' );

                if ( sub != null && sub.Length > 0 )
                {
                    for (int i=0; i<sub.Length; i++)
                    {
                        string type = profile.GetValue( sub[i], "Type" );
                        string assemblyFile = profile.GetValue( sub[i], "Assembly" );
                        bool visible = bool.Parse( profile.GetValue( sub[i], "Visible" ) );

                        string assemblyPath = string.Format( "{0}\\{1}", ApplicationEx.StartupPath, assemblyFile );

                        #region Profibus 選項檢查

                        if ( assemblyFile == "Dalrafen.Apps.Profibus.dll" )
                        {
                            if ( !BradaTia.Instrument.Features.Entity.PROFIBUS )
                            {
                                continue;
                            }
                        }

                        #endregion

                        if ( visible && System.IO.File.Exists( assemblyPath ) )
                        {
                            count++;;
                        }
                    }
                }
            }

            return count;
        }

		public uApplication()
		{
			// 此為 Windows.Forms Designer 所需要的呼叫。
			InitializeComponent();
		}

		#region 元件設計工具產生的程式碼
		
		/// <summary>
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
				components.Dispose();
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
            this.ucPanel1 = new BradaTia.Windows.Forms.ucPanel();
            this.SuspendLayout();
            // 
            // ucPanel1
            // 
            this.ucPanel1.BackColor = System.Drawing.Color.Black;
            this.ucPanel1.Border = true;
            this.ucPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucPanel1.Location = new System.Drawing.Point(0, 0);
            this.ucPanel1.Name = "ucPanel1";
            this.ucPanel1.Size = new System.Drawing.Size(800, 405);
            // 
            // uApplication
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.Black;
            this.Controls.Add(this.ucPanel1);
            this.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F, System.Drawing.FontStyle.Regular);
            this.Name = "uApplication";
            this.Size = new System.Drawing.Size(800, 405);
            this.ResumeLayout(false);

		}
		#endregion

        private void ub_Click( object sender, EventArgs e )
        {
            // The sender is always one of the ucButton instances created in Load, with an Appbase
            // in Tag.
            Appbase app = (Appbase)( (ucButton)sender ).Tag;

            app.Open();
        }
	}
}
