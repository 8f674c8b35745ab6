using System.Windows.Forms;

namespace FenroNor.PlantSyncCommon
{
    /// <summary>
    /// Base class for all custom options editors
    /// </summary>
    public class SyncConfigEditorBase : UserControl
    {
        private System.ComponentModel.IContainer components;

        #region ** constructor **

        public SyncConfigEditorBase()
        {
            InitializeComponent();
        }
        #endregion

        #region ** public methods **

        /// <summary>
        /// Empty here; derived editors override it to receive the configuration being edited.
        /// </summary>
        public virtual void SetCurrentConfiguration(SyncConfigurationBase configuration)
        {
        }
        #endregion

        #region ** override methods **

        /// <summary>
        /// Designer components are released only when disposing is true, that is from Dispose() and
        /// not from the finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if( disposing )
            {
                if(components != null)
				    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SyncConfigEditorBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "SyncConfigEditorBase";
            this.Size = new System.Drawing.Size(254, 220);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
