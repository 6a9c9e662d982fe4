namespace KingAssist
{
    partial class WorldMapPanel
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        CityMapControl cityMap;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.cityMap = new KingAssist.CityMapControl();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelTipsInfo = new System.Windows.Forms.Label();
            this.txtSearchCityKey = new System.Windows.Forms.TextBox();
            this.btnSearchCity = new System.Windows.Forms.Button();
            this.panelSearch = new System.Windows.Forms.Panel();
            this.panelTop.SuspendLayout();
            this.panelSearch.SuspendLayout();
            this.SuspendLayout();
            this.cityMap.BkColor = System.Drawing.Color.FromArgb(((int)(((byte)(129)))), ((int)(((byte)(118)))), ((int)(((byte)(73)))));
            this.cityMap.CurCity = 0;
            this.cityMap.Location = new System.Drawing.Point(0, 35);
            this.cityMap.Name = "cityMap";
            this.cityMap.ParentUI = null;
            this.cityMap.Size = new System.Drawing.Size(696, 458);
            this.cityMap.TabIndex = 0;
            this.cityMap.Text = "mapControl1";
            this.panelTop.Controls.Add(this.labelTipsInfo);
            this.panelTop.Location = new System.Drawing.Point(7, 3);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(564, 26);
            this.panelTop.TabIndex = 1;
            this.labelTipsInfo.AutoSize = true;
            this.labelTipsInfo.ForeColor = System.Drawing.SystemColors.Highlight;
            this.labelTipsInfo.Location = new System.Drawing.Point(12, 7);
            this.labelTipsInfo.Name = "labelTipsInfo";
            this.labelTipsInfo.Size = new System.Drawing.Size(379, 13);
            this.labelTipsInfo.TabIndex = 0;
            this.labelTipsInfo.Text = "点击地图上的城池可对城池进行操作，鼠标滚轮可对地图进行放大缩小";
            this.txtSearchCityKey.Location = new System.Drawing.Point(3, 3);
            this.txtSearchCityKey.Name = "txtSearchCityKey";
            this.txtSearchCityKey.Size = new System.Drawing.Size(71, 20);
            this.txtSearchCityKey.TabIndex = 2;
            this.txtSearchCityKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtSearchCityKey_KeyDown);
            this.btnSearchCity.Location = new System.Drawing.Point(77, 2);
            this.btnSearchCity.Name = "btnSearchCity";
            this.btnSearchCity.Size = new System.Drawing.Size(39, 23);
            this.btnSearchCity.TabIndex = 3;
            this.btnSearchCity.Text = "查找";
            this.btnSearchCity.UseVisualStyleBackColor = true;
            this.btnSearchCity.Click += new System.EventHandler(this.btnSearchCity_Click);
            this.panelSearch.Controls.Add(this.txtSearchCityKey);
            this.panelSearch.Controls.Add(this.btnSearchCity);
            this.panelSearch.Location = new System.Drawing.Point(577, 3);
            this.panelSearch.Name = "panelSearch";
            this.panelSearch.Size = new System.Drawing.Size(116, 26);
            this.panelSearch.TabIndex = 1;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelSearch);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.cityMap);
            this.Name = "WorldMapPanel";
            this.Size = new System.Drawing.Size(696, 496);
            this.Load += new System.EventHandler(this.WorldMapPanel_Load);
            this.panelTop.ResumeLayout(false);
            this.panelTop.PerformLayout();
            this.panelSearch.ResumeLayout(false);
            this.panelSearch.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelTipsInfo;
        private System.Windows.Forms.TextBox txtSearchCityKey;
        private System.Windows.Forms.Button btnSearchCity;
        private System.Windows.Forms.Panel panelSearch;
    }
}
