namespace PeltaVik.Combine
{
    partial class DebugSettingsControl
    {
        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ultraGroupBox1 = new Infragistics.Win.Misc.UltraGroupBox();
            ultraGroupBox2 = new Infragistics.Win.Misc.UltraGroupBox();
            ultraLabel1 = new Infragistics.Win.Misc.UltraLabel();
            exportAssembliesButton = new Infragistics.Win.Misc.UltraButton();
            exportThreadsButton = new Infragistics.Win.Misc.UltraButton();
            gen1Button = new Infragistics.Win.Misc.UltraButton();
            gen0Button = new Infragistics.Win.Misc.UltraButton();
            gen2Button = new Infragistics.Win.Misc.UltraButton();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).BeginInit();
            ultraGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox2).BeginInit();
            ultraGroupBox2.SuspendLayout();
            SuspendLayout();
            // 
            // ultraGroupBox1
            // 
            ultraGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            ultraGroupBox1.Controls.Add(exportThreadsButton);
            ultraGroupBox1.Controls.Add(exportAssembliesButton);
            ultraGroupBox1.Location = new System.Drawing.Point(3, 70);
            ultraGroupBox1.Name = "ultraGroupBox1";
            ultraGroupBox1.Size = new System.Drawing.Size(348, 91);
            ultraGroupBox1.SupportThemes = false;
            ultraGroupBox1.TabIndex = 0;
            ultraGroupBox1.Text = "Export Information";
            // 
            // ultraGroupBox2
            // 
            ultraGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            ultraGroupBox2.Controls.Add(gen2Button);
            ultraGroupBox2.Controls.Add(gen1Button);
            ultraGroupBox2.Controls.Add(gen0Button);
            ultraGroupBox2.Location = new System.Drawing.Point(3, 167);
            ultraGroupBox2.Name = "ultraGroupBox2";
            ultraGroupBox2.Size = new System.Drawing.Size(348, 62);
            ultraGroupBox2.SupportThemes = false;
            ultraGroupBox2.TabIndex = 1;
            ultraGroupBox2.Text = "Garbage Collection";
            // 
            // ultraLabel1
            // 
            ultraLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            ultraLabel1.Location = new System.Drawing.Point(3, 3);
            ultraLabel1.Name = "ultraLabel1";
            ultraLabel1.Size = new System.Drawing.Size(348, 61);
            ultraLabel1.TabIndex = 2;
            ultraLabel1.Text = "Debugging information can be exported to files or garbage collection can be forced. These functions should only be used for debugging purposes.";
            // 
            // exportAssembliesButton
            // 
            exportAssembliesButton.Location = new System.Drawing.Point(18, 25);
            exportAssembliesButton.Name = "exportAssembliesButton";
            exportAssembliesButton.Size = new System.Drawing.Size(91, 23);
            exportAssembliesButton.TabIndex = 1;
            exportAssembliesButton.Text = "Assemblies...";
            exportAssembliesButton.Click += new System.EventHandler(exportAssembliesButton_Click);
            // 
            // exportThreadsButton
            // 
            exportThreadsButton.Location = new System.Drawing.Point(18, 54);
            exportThreadsButton.Name = "exportThreadsButton";
            exportThreadsButton.Size = new System.Drawing.Size(91, 23);
            exportThreadsButton.TabIndex = 2;
            exportThreadsButton.Text = "Threads...";
            exportThreadsButton.Click += new System.EventHandler(exportThreadsButton_Click);
            // 
            // gen1Button
            // 
            gen1Button.Location = new System.Drawing.Point(115, 25);
            gen1Button.Name = "gen1Button";
            gen1Button.Size = new System.Drawing.Size(91, 23);
            gen1Button.TabIndex = 4;
            gen1Button.Text = "Generation 1";
            gen1Button.Click += new System.EventHandler(gen1Button_Click);
            // 
            // gen0Button
            // 
            gen0Button.Location = new System.Drawing.Point(18, 25);
            gen0Button.Name = "gen0Button";
            gen0Button.Size = new System.Drawing.Size(91, 23);
            gen0Button.TabIndex = 3;
            gen0Button.Text = "Generation 0";
            gen0Button.Click += new System.EventHandler(gen0Button_Click);
            // 
            // gen2Button
            // 
            gen2Button.Location = new System.Drawing.Point(212, 25);
            gen2Button.Name = "gen2Button";
            gen2Button.Size = new System.Drawing.Size(91, 23);
            gen2Button.TabIndex = 5;
            gen2Button.Text = "Generation 2";
            gen2Button.Click += new System.EventHandler(gen2Button_Click);
            // 
            // DebugSettingsControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(ultraLabel1);
            Controls.Add(ultraGroupBox2);
            Controls.Add(ultraGroupBox1);
            Name = "DebugSettingsControl";
            Size = new System.Drawing.Size(354, 239);
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox1).EndInit();
            ultraGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)ultraGroupBox2).EndInit();
            ultraGroupBox2.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox1;
        private Infragistics.Win.Misc.UltraGroupBox ultraGroupBox2;
        private Infragistics.Win.Misc.UltraLabel ultraLabel1;
        private Infragistics.Win.Misc.UltraButton exportThreadsButton;
        private Infragistics.Win.Misc.UltraButton exportAssembliesButton;
        private Infragistics.Win.Misc.UltraButton gen2Button;
        private Infragistics.Win.Misc.UltraButton gen1Button;
        private Infragistics.Win.Misc.UltraButton gen0Button;

    }
}
