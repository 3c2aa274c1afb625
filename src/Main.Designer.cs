namespace MediaMetaMaster
{
    partial class Main
    {
        private System.Windows.Forms.ContextMenuStrip menuStrip;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox folderPathText;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Label foldLab;
        private System.Windows.Forms.Button browseBut;
        private System.Windows.Forms.Button processBut;
        private System.Windows.Forms.ListBox mediaList;
        private System.Windows.Forms.ToolStripStatusLabel statusLab;
        private System.Windows.Forms.WebBrowser browserWindow;
        private System.Windows.Forms.RadioButton moviesRad;
        private System.Windows.Forms.RadioButton tvRad;
        private System.Windows.Forms.PictureBox coverImg;
        private System.Windows.Forms.PictureBox backgroundImg;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.folderPathText = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.statusLab = new System.Windows.Forms.ToolStripStatusLabel();
            this.foldLab = new System.Windows.Forms.Label();
            this.browseBut = new System.Windows.Forms.Button();
            this.processBut = new System.Windows.Forms.Button();
            this.mediaList = new System.Windows.Forms.ListBox();
            this.browserWindow = new System.Windows.Forms.WebBrowser();
            this.moviesRad = new System.Windows.Forms.RadioButton();
            this.tvRad = new System.Windows.Forms.RadioButton();
            this.coverImg = new System.Windows.Forms.PictureBox();
            this.backgroundImg = new System.Windows.Forms.PictureBox();
            this.statusStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.coverImg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundImg)).BeginInit();
            this.SuspendLayout();
            // 
            // folderPathText
            // 
            this.folderPathText.Location = new System.Drawing.Point(125, 30);
            this.folderPathText.Name = "folderPathText";
            this.folderPathText.Size = new System.Drawing.Size(549, 20);
            this.folderPathText.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLab});
            this.statusStrip1.Location = new System.Drawing.Point(0, 789);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1259, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // statusLab
            // 
            this.statusLab.Name = "statusLab";
            this.statusLab.Size = new System.Drawing.Size(1244, 17);
            this.statusLab.Spring = true;
            this.statusLab.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // foldLab
            // 
            this.foldLab.AutoSize = true;
            this.foldLab.Location = new System.Drawing.Point(27, 33);
            this.foldLab.Name = "foldLab";
            this.foldLab.Size = new System.Drawing.Size(92, 13);
            this.foldLab.TabIndex = 2;
            this.foldLab.Text = "Folder to Process:";
            // 
            // browseBut
            // 
            this.browseBut.Location = new System.Drawing.Point(680, 28);
            this.browseBut.Name = "browseBut";
            this.browseBut.Size = new System.Drawing.Size(75, 23);
            this.browseBut.TabIndex = 3;
            this.browseBut.Text = "Browse";
            this.browseBut.UseVisualStyleBackColor = true;
            this.browseBut.Click += new System.EventHandler(this.browseBut_Click);
            // 
            // processBut
            // 
            this.processBut.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.processBut.Location = new System.Drawing.Point(864, 28);
            this.processBut.Name = "processBut";
            this.processBut.Size = new System.Drawing.Size(75, 23);
            this.processBut.TabIndex = 4;
            this.processBut.Text = "Process";
            this.processBut.UseVisualStyleBackColor = true;
            this.processBut.Click += new System.EventHandler(this.processBut_Click);
            // 
            // mediaList
            // 
            this.mediaList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.mediaList.FormattingEnabled = true;
            this.mediaList.Location = new System.Drawing.Point(30, 74);
            this.mediaList.Name = "mediaList";
            this.mediaList.Size = new System.Drawing.Size(292, 563);
            this.mediaList.TabIndex = 5;
            this.mediaList.SelectedIndexChanged += new System.EventHandler(this.mediaList_SelectedIndexChanged);
            // 
            // browserWindow
            // 
            this.browserWindow.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.browserWindow.IsWebBrowserContextMenuEnabled = false;
            this.browserWindow.Location = new System.Drawing.Point(329, 74);
            this.browserWindow.MinimumSize = new System.Drawing.Size(20, 20);
            this.browserWindow.Name = "browserWindow";
            this.browserWindow.ScriptErrorsSuppressed = true;
            this.browserWindow.Size = new System.Drawing.Size(918, 693);
            this.browserWindow.TabIndex = 6;
            this.browserWindow.Navigated += new System.Windows.Forms.WebBrowserNavigatedEventHandler(this.browserWindow_Navigated);
            // 
            // moviesRad
            // 
            this.moviesRad.AutoSize = true;
            this.moviesRad.Checked = true;
            this.moviesRad.Location = new System.Drawing.Point(782, 12);
            this.moviesRad.Name = "moviesRad";
            this.moviesRad.Size = new System.Drawing.Size(59, 17);
            this.moviesRad.TabIndex = 7;
            this.moviesRad.TabStop = true;
            this.moviesRad.Text = "Movies";
            this.moviesRad.UseVisualStyleBackColor = true;
            // 
            // tvRad
            // 
            this.tvRad.AutoSize = true;
            this.tvRad.Location = new System.Drawing.Point(782, 36);
            this.tvRad.Name = "tvRad";
            this.tvRad.Size = new System.Drawing.Size(39, 17);
            this.tvRad.TabIndex = 8;
            this.tvRad.Text = "TV";
            this.tvRad.UseVisualStyleBackColor = true;
            // 
            // coverImg
            // 
            this.coverImg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.coverImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.coverImg.Location = new System.Drawing.Point(30, 644);
            this.coverImg.Name = "coverImg";
            this.coverImg.Size = new System.Drawing.Size(100, 123);
            this.coverImg.TabIndex = 9;
            this.coverImg.TabStop = false;
            // 
            // backgroundImg
            // 
            this.backgroundImg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.backgroundImg.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.backgroundImg.Location = new System.Drawing.Point(137, 644);
            this.backgroundImg.Name = "backgroundImg";
            this.backgroundImg.Size = new System.Drawing.Size(185, 123);
            this.backgroundImg.TabIndex = 10;
            this.backgroundImg.TabStop = false;
            // 
            // Main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1259, 811);
            this.Controls.Add(this.backgroundImg);
            this.Controls.Add(this.coverImg);
            this.Controls.Add(this.tvRad);
            this.Controls.Add(this.moviesRad);
            this.Controls.Add(this.browserWindow);
            this.Controls.Add(this.mediaList);
            this.Controls.Add(this.processBut);
            this.Controls.Add(this.browseBut);
            this.Controls.Add(this.foldLab);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.folderPathText);
            this.Name = "Main";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Media Image Master";
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.coverImg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.backgroundImg)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
