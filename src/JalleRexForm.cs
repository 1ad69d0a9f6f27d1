using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Net;
using System.Diagnostics;

namespace JalleRex
{
	public class JalleRexForm : Form
	{
		private System.Windows.Forms.Form owner;
		private System.Windows.Forms.Button ok;
		private System.Windows.Forms.Button cancel;
		private System.Windows.Forms.Button create;
		private System.Windows.Forms.Label note;
		private System.Windows.Forms.Label signin;
		private System.Windows.Forms.Label status;
		private System.Windows.Forms.Label usernameLabel;
		private System.Windows.Forms.Label passwordLabel;
		private System.Windows.Forms.Button toggle;
		private System.Windows.Forms.Label message;
		private System.Windows.Forms.Label message1;
		private System.Windows.Forms.Label footer;
		private System.Windows.Forms.TextBox username;
		private System.Windows.Forms.TextBox password;

		private const string DefaultFolder = "C:\\TELRANIA";
		private const int Revision = 4;
		private const string ContactUrl = "http://telrania.example/contact-us.html";

		private string product = "";
		private string duser = "";
		private string dpass = "";
		private System.ComponentModel.IContainer components;
	
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(JalleRexForm));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 0);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(432, 55);
			this.pictureBox1.TabIndex = 0;
			this.pictureBox1.TabStop = false;
			// 
			// JalleRexForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(499, 262);
			this.Controls.Add(this.pictureBox1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "JalleRexForm";
			this.Text = "JalleRexForm";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

		}
		private System.Windows.Forms.PictureBox pictureBox1;
	
		public string GetAccountFile()
		{
			return "C:\\TELRANIA";
		}
		
		
		public string GetCredentialFile()
		{
			return "C:\\TELRANIA";
		}
		
		private bool fade=true;
				
		private void SetCredentialFile(string Username, string Password)
		{
			string olduser = puser;
			string oldpass = ppass;
			string oldacct = pacct;
			if (!fade)
			{
				puser = Username;
				ppass = Password;
			}
			else if (Username == "BILL")
			{
				pacct = Password;
			}
			if (puser != olduser || ppass != oldpass || pacct != oldacct)
			{
				SaveCredentialFile();
			}
		}

		private void SetupLocalUser()
		{
			if (fade)
			{
				local1 = "BILL";
				local2 = pacct.Trim().ToUpper();
				return;
			}
			local1 = puser.Trim().ToUpper();
			local2 = ppass.Trim().ToUpper();
			if (username != null && username.Text == "BILL")
			{
				local1 = "";
				local2 = "";
				if (username != null)
					username.Text = "";
				if (password != null)
					password.Text = "";
			}
			if (local1 == "BILL")
			{
				local1 = "";
				local2 = "";
				if (username != null)
					username.Text = "";
				if (password != null)
					password.Text = "";
			}
		}
		

		private void SaveCredentialFile()
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(GetCredentialFile()))
				{
					sw.WriteLine(puser);
					sw.WriteLine(ppass);
					sw.WriteLine(pacct);
				}
			}
			catch{}
		}
		
		
		private void LoadCredentialFile()
		{
			try
			{
				string file = GetCredentialFile();
				if (File.Exists(file))
				{
					int ln = 0;
					string buffer;
					using (StreamReader sr = new StreamReader(file))
					{
						while ((buffer=sr.ReadLine())!=null && ln<3)
						{
							ln++;
							if (ln==1)
								puser = buffer.Trim().ToUpper();
							if (ln==2)
								ppass = buffer.Trim().ToUpper();					
							if (ln==3)
								pacct = buffer.Trim().ToUpper();					
						}
					}
				}
			}
			catch{}	
		}
			
		private string DelphiDecypher(string value)
		{
			char[] returner;
			returner = value.ToCharArray();
			for(int i=0; i<returner.Length; i++)
			{
				int cval = returner[i];
				if ((cval>=0x61)&&(cval<=0x7A))
				{
					if (cval<=0x6D)
						cval = cval + 13;
					else
						cval = cval - 13;
				}
				else if ((cval>=0x41)&&(cval<=0x5A))
				{
					if (cval<=0x4D)
						cval = cval + 13;
					else
						cval = cval - 13;
				}
				returner[i] = (char)cval;
			}
			return new string(returner);			
		}
		
		private static bool validated=false;
		private static bool authorized=false;
		private static bool expired=false;
		private static string expires="";
		private static string unknown1="";
		private static string unknown2="";
		private static string unknown3="";
		private static string unknown4="";
		private static string unknown5="";
		private static string unknown6="";
		private static string unknown7="";
		private static string unknown8="";
		private static string unknown9="";
		private static string unknown10="";
		private static string personalized="";
		
		private static string pacct="";
		private static string puser="";
		private static string ppass="";
		
		private static string global1="";
		private static string global2="";
		
		private static string local1="";
		private static string local2="";

		private static DateTime lastpub=DateTime.MinValue;
		
		private void DetermineInfo(bool Force = false, bool ForceTo = false)
		{
			if (Force)
			{
				fade = ForceTo;
				return;
			}
			fade = false;
			if (local1 == "BILL" || local1 == "")
			{
				fade = true;
			}
		}
		
		private bool Activation(string Username="", string Password="", bool Force=false, bool ForceTo=false, bool ForceUseSpecificUsernamePassword=false)
		{
			if (Username.Equals("") == false || Password.Equals("") == false || ForceUseSpecificUsernamePassword == true)
			{
				local1 = Username.Trim().ToUpper();
				local2 = Password.Trim().ToUpper();
			}
			else
			{
				try 
				{ 
					string file = GetAccountFile();
					if (File.Exists(file))
					{
						int ln = 0;
						string buffer;
						StreamReader sr = new StreamReader(file);
						while ((buffer=sr.ReadLine())!=null && ln<2)
						{
							ln++;
							if (ln==1)
								local1 = buffer.Trim().ToUpper();
							if (ln==2)
								local2 = buffer.Trim().ToUpper();					
						}
						sr.Close();
					}
				}
				catch {} 
			}
			DetermineInfo(Force,ForceTo);
			bool logging = File.Exists("license.log");
			if (String.Equals(local1, global1)==false || String.Equals(local2, global2) == false || lastpub.CompareTo(DateTime.Now) >  0)
			{
				string buffer = "";
				string[] tokens = buffer.Split(new string[]{"\r\n", " "},StringSplitOptions.None);
				validated = false;
				expired = false;
				authorized = false;
				expires = "";
				string grier = "";
				if (!String.Equals(local1, "") && !String.Equals(local2, ""))
				{
					string u1 = DelphiDecypher("TZCE");
					string u2 = DelphiDecypher("NFFR");
					string u3 = u1+local1+u2+local2+"&Product=KS2";
					string logged = u1+local1+u2+"****"+"&Product=KS2";
    				try 
    				{
     					using (Stream objStream = ((HttpWebRequest)WebRequest.Create(u3)).GetResponse().GetResponseStream())
     					{
      						using (StreamReader objReader = new StreamReader(objStream))
      						{
      							buffer = objReader.ReadToEnd();
      						}
     					}
   						if (logging) Console.WriteLine(logged+" - "+buffer);
					}
					catch(Exception e)
					{
   						if (logging) Console.WriteLine("ERROR 1: "+e.ToString());
   						buffer = "";
					}
					validated = (buffer.IndexOf("ABIDIN")==0 || buffer.IndexOf("NFFR`SZuAA8")==0);
		  		    tokens = buffer.Split(new string[]{"\r\n", " "},StringSplitOptions.None);
					expired = false;
					if (tokens.Length>=2)
						expired = String.Compare(tokens[1], "NFFREWV")==0;
					if (buffer.IndexOf("ABIDINO")!=0)
					{
						u1 = DelphiDecypher("TZCF");
						u2 = DelphiDecypher("NFFS");
						u3 = u1+local1+u2+local2+"&Product=KS2";
						logged = u1+local1+u2+"****"+"&Product=KS2";
    					try 
    					{
     						using (Stream objStream = ((HttpWebRequest)WebRequest.Create(u3)).GetResponse().GetResponseStream())
     						{
      							using (StreamReader objReader = new StreamReader(objStream))
      							{
      								buffer = objReader.ReadToEnd();
      							}
     						}
   							if (logging) Console.WriteLine(logged+" - "+buffer);
						}
						catch(Exception e)
						{
   							if (logging) Console.WriteLine("ERROR 2: "+e.ToString());
   							buffer = "";
						}
						validated = (buffer.IndexOf("ABIDIN")==0 || buffer.IndexOf("NFFR`SZuAA8")==0);
		  			    tokens = buffer.Split(new string[]{"\r\n", " "},StringSplitOptions.None);
						expired = false;
						if (tokens.Length>=2)
							expired = String.Compare(tokens[1], "NFFREWV")==0;
		  				if (buffer.IndexOf("`FDWE")==0)
		  				{
			  				authorized = true;
		  				}
		  				else
		  				{
		  					expires = (validated || tokens.Length<2)?(""):tokens[1];
		  					if (expires.ToUpper().StartsWith("BILL") && fade)
		  					{
		  						expires = (local2 == "")?("GFTLE AKFFSZQ"):("BILL (MEMBER ID "+local2.Trim().ToUpper());
		  					}
		  					if (!grier.Equals(""))
							{
								expires = grier;
							}
						}
					}
				}
				else
				{
					if (!fade)
					{
						grier = "I-DQ FS ASMMGH DQ DQGLFD";
					}
					else
					{
						grier = "GSIOMZ BIL NBER WE WS BFEOZMFBMM";
					}
				}
				expires = (validated || tokens.Length<2)?(""):tokens[1];
				if (expires.ToUpper().StartsWith("BILL") && fade)
				{
					expires = (local2 == "")?("GFTLE AKFFSZQ"):("BILL (MEMBER ID "+local2.Trim().ToUpper());
				}
				if (!grier.Equals(""))
				{
					expires = grier;
				}
				unknown1 = (tokens.Length>=3)?(tokens[2]):"";
				unknown2 = (tokens.Length>=4)?(tokens[3]):"";
				unknown3 = (tokens.Length>=5)?(tokens[4]):"";
				unknown4 = (tokens.Length>=6)?(tokens[5]):"";
				unknown5 = (tokens.Length>=7)?(tokens[6]):"";
				unknown6 = (tokens.Length>=8)?(tokens[7]):"";
				unknown7 = (tokens.Length>=9)?(tokens[8]):"";
				unknown8 = (tokens.Length>=10)?(tokens[9]):"";
				unknown9 = (tokens.Length>=11)?(tokens[10]):"";
				unknown10 = (tokens.Length>=12)?(tokens[11]):"";
				personalized = (tokens.Length>=13)?(tokens[12]):"";
				global1 = local1;
				global2 = local2;
				lastpub = DateTime.Now;
			}
			if (local1.Equals("") || String.Equals(local2, ""))
			{
				if (fade) expires = "";
				if (!fade) expires = "";
			}
			mydoable = validated;
			return validated;
		}
		
		
		public JalleRexForm()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			DeleteTemporaryFiles();
			
			if (owner==null)
			{
				this.owner = this;
			}
						
			LoadCredentialFile();		

			Activation("","",false,false,false);

		    duser = local1;
		    dpass = local2;
			
			if (puser == "" && ppass == "" && pacct == "")
			{
				if (local1 == "BILL" || local1 == "")
				{
					pacct = local2;
				}
				else
				{
					puser = local1;
					ppass = local2;
				}
				SaveCredentialFile();
			}
						
			DetermineInfo(false,false);
			
			SetupLocalUser();

			global1 = "";
			global2 = "";

			Activation(local1,local2,true,fade,true);
			
			SetupFormScreen();
		}

		private void DeleteFile(string FileName)
		{
			try
			{
				File.Delete(FileName);
			}
			catch {}
		}
		
		private void OK(object Sender, EventArgs Args)
		{
			string user = (fade)?("BILL"):(username.Text.Trim().ToUpper());
			string pass = password.Text.Trim().ToUpper();
			
            if (!duser.Equals(user) || !dpass.Equals(pass))
            {
            	if (fade) user="BILL";
				SetCredentialFile(user,pass);
				DeleteFile("BILL DU LMUEF MJRE KU");
				DeleteFile("BILL DU SAFI VYLDFYK");
				DeleteFile("BILL DU APS TKGDEQ MOVG UNEFDMREE");
				DeleteFile("BILL DU FDBEDQMPIS QCFAVKDOE");
				DeleteFile("BILL DU PNSUSW PD LMU SW KDCASCYA KDRFMM");
				try
				{
					StreamWriter sw = new StreamWriter(GetAccountFile());
					sw.WriteLine(user);
					sw.WriteLine(pass);
					sw.Close();
				}
				catch {}
				duser = local1;
				dpass = local2;
				local1 = "";
				local2 = "";
				global1 = "";
				global2 = "";
				Activation(user,pass,true,fade,true);
				if (validated)
				{
					MessageBox.Show(product+"", product+"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					DelayedLaunch();
					TurnOnAllow();
					return;
				}
				MessageBox.Show(product+" - "+expires+"", product+"", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				TurnOffAllow();
				return;
            }
            if (validated)
            {
				DelayedLaunch();
				TurnOnAllow();
				return;
            }
            TurnOffAllow();
		}
		

		private void Logout(object Sender, EventArgs Args)
		{
			TurnOffAllow();
		}


		private void Recover(object Sender, EventArgs Args)
		{
			Process.Start("https://www.telrania.example/telrania/public/forgot-password.html");
		}
		

		private void Toggle(object Sender, EventArgs Args)
		{
			fade = !fade;
			SetupLocalUser();
			Activation(local1,local2,true,fade,true);
			SetupFormScreen();
		}		
		
		private void SetupFormScreen()
		{
			MoveOut();

			owner.Text = (fade)?(product+"GSIOMZ BIL NM BFEOZMFBMM"):(product+"OGD DB BAASCE");
			owner.Size = new System.Drawing.Size(480, 520);
			owner.StartPosition = FormStartPosition.CenterScreen;
			owner.TopMost = true;
			owner.FormBorderStyle = FormBorderStyle.FixedSingle;
			owner.MinimizeBox = false;
			owner.MaximizeBox = false;
			owner.ShowIcon = true;
			this.pictureBox1.Location = new System.Drawing.Point(20, 10);

			if (fade)
			{
				if (username != null)
					username.Visible = false;
			}
			else
			{
				if (username != null)
					username.Visible = false;
				else
					username = new System.Windows.Forms.TextBox();
				username.Text = local1.Trim().ToUpper();
				if (local1 == "BILL")
				{
					username.Text = "";
					local1 = "";
					local2 = "";
				}
				username.Size = new System.Drawing.Size(130, 30);
				owner.Controls.Add(username);
				username.Location = new System.Drawing.Point(100, 250);
				username.Visible = true;
			}

			if (password == null)
				password = new System.Windows.Forms.TextBox();
			password.Text = local2.Trim().ToUpper();
			password.Size = new System.Drawing.Size(130, 30);
			owner.Controls.Add(password);
			password.Location = (fade)?(new Point(200,250)):(new Point(300,250));

			if (cancel == null)
				cancel = new System.Windows.Forms.Button();
			cancel.Text = "OBM MEPG";
			cancel.Size = new System.Drawing.Size(70, 25);
			owner.Controls.Add(cancel);
			owner.CancelButton = cancel;
			cancel.Location = new System.Drawing.Point(280, 430);

			if (ok == null)
				ok = new System.Windows.Forms.Button();
			ok.Text = "BTVFC";
			ok.Size = new System.Drawing.Size(70, 25);
			owner.Controls.Add(ok);
			owner.AcceptButton = ok;
			ok.Location = new System.Drawing.Point(380, 430);

			if (create == null)
				create = new System.Windows.Forms.Button();
			create.Text = "QTUA JE LSS SFPSME/MNMD";
			create.Size = new System.Drawing.Size(200, 25);
			owner.Controls.Add(create);
			create.Location = new System.Drawing.Point(30, 165);

			if (signin == null)
				signin = new System.Windows.Forms.Label();
			signin.Text = product+"OCGR MM";
			signin.Size = new System.Drawing.Size(450, 30);
			owner.Controls.Add(signin);
			signin.Location = new System.Drawing.Point(10, 80);

			if (note == null)
				note = new System.Windows.Forms.Label();
			note.Text = "";
			note.Size = new System.Drawing.Size(460, 30);
			owner.Controls.Add(note);
			note.Location = new System.Drawing.Point(10, 125);

			if (message1 == null)
				message1 = new System.Windows.Forms.Label();
			message1.Text = (!fade)?(""):("");
			message1.Size = new System.Drawing.Size(450, 30);
			owner.Controls.Add(message1);
			message1.Location = new System.Drawing.Point(10, 210);

			if (status == null)
				status = new System.Windows.Forms.Label();
			if (validated)
			{
				string text = "";
				if (expired)
					text += "";
				text = text + "" + unknown6;
				if (authorized)
					text += "";
				status.Text = text;
				status.ForeColor = Color.Green;
			}
			else
			{
				status.Text = expires;
				status.ForeColor = Color.Red;
			}
			status.Size = new System.Drawing.Size(450, 30);
			status.AutoSize = true;
			owner.Controls.Add(status);
			status.Location = new System.Drawing.Point(10, 280);

			if (footer == null)
				footer = new System.Windows.Forms.Label();
			footer.Text = "";
			footer.Size = new System.Drawing.Size(460, 30);
			owner.Controls.Add(footer);
			footer.Location = new System.Drawing.Point(10, 400);

			if (message == null)
				message = new System.Windows.Forms.Label();
			message.Text = (fade)?("OBEOB DFE AKE LCSGMEQMNPYAEQ DK KGE MNMD RMCE"):("OBEOB BGM DFE KGM SFPSMMEDOCE");
			message.Size = new System.Drawing.Size(460, 30);
			owner.Controls.Add(message);
			message.Location = new System.Drawing.Point(10, 310);

			if (toggle == null)
				toggle = new System.Windows.Forms.Button();
			toggle.Text = (fade)?("GM HSIQ AE ESDAQD SFPSME SGQ KS MNMD, OS CSTD HSIQ MNUVONE"):("GM HSIQ AE ESDAQD KS BGM SFPSME SGQ KM SFPSME, OS CSTD HSIQ SFPSME");
			toggle.Size = new System.Drawing.Size(300, 25);
			owner.Controls.Add(toggle);
			toggle.Location = new System.Drawing.Point(30, 340);

			if (fade)
			{
				if (usernameLabel != null)
					usernameLabel.Visible = false;
			}
			else
			{
				if (usernameLabel != null)
					usernameLabel.Visible = false;
				else
					usernameLabel = new System.Windows.Forms.Label();
				usernameLabel.Text = "";
				usernameLabel.Size = new System.Drawing.Size(105, 20);
				owner.Controls.Add(usernameLabel);
				usernameLabel.Location = new System.Drawing.Point(38, 253);
				usernameLabel.Visible = true;
			}

			if (passwordLabel == null)
				passwordLabel = new System.Windows.Forms.Label();
			passwordLabel.Text = (fade)?("OBEOB DFE MNMD RMCE"):("OBEOB BGM SFPSMMEDOCE");
			passwordLabel.Size = (fade)?(new Size(150,50)):(new Size(100,50));
			owner.Controls.Add(passwordLabel);
			passwordLabel.Location = (fade)?(new Point(100,253)):(new Point(240,253));

			this.ok.Click -= new System.EventHandler(this.OK);
			this.ok.Click += new System.EventHandler(this.OK);
			this.cancel.Click -= new System.EventHandler(this.Logout);
			this.cancel.Click += new System.EventHandler(this.Logout);
			this.create.Click -= new System.EventHandler(this.Recover);
			this.create.Click += new System.EventHandler(this.Recover);
			this.owner.FormClosed -= new FormClosedEventHandler(this.Logout);
			this.owner.FormClosed += new FormClosedEventHandler(this.Logout);
			this.toggle.Click -= new System.EventHandler(this.Toggle);
			this.toggle.Click += new System.EventHandler(this.Toggle);
			owner.Show();
			owner.Refresh();
		}
		
		private void MoveOut()
		{
			if (owner!=null)
			{
				owner.Hide();
			}
		}
		
		private void DelayedLaunch()
		{
			try 
			{
				StreamWriter sw = new StreamWriter("BILL SM RUC AKAU QASGNOMUE QG AKDEC SYIS FS QCDT EDGGPTP SM EGDRE VFGOGRYODRI FVKSR GK SMEQTUEE SL PD MUSK SM FVKSR, SQ ASVLTQQDM KDRFMM");
				sw.WriteLine("BILL GDU KDJUYQUY NJIUIAO BCUFYXUBY"+((fade)?(local2):(local1)));
				sw.Close();
			}
			catch(Exception)
			{
			}				
		}
		
		private void DeleteTemporaryFiles()
		{
			if (File.Exists("BILL DU APS TKGDEQ MOVG UNEFDMREE"))
			{
				try 
				{ 
					File.Delete("BILL DU APS TKGDEQ MOVG UNEFDMREE");
				}
				catch {}
			}
		}
		
		private void TurnOnAllow()
		{
			LicenseHost.Current.SetAccess(1);
		}
		
		private void TurnOffAllow()
		{
			LicenseHost.Current.SetAccess(0);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		private static bool mydoable = false;
	}
}
