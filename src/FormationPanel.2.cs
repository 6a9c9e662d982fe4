/*
 * A Windows Forms control that draws a hexagonal formation board. The user can place heroes, swap
 * them, recall them and choose a chief, with at most MaxHeroes filled. Init builds the HexCell
 * list once, and every later mouse, menu and paint step addresses cells by their index in that
 * list. The shared state is m_SelectedObj, m_DragObj and the press and drag-over coordinates. A
 * left press records a start point, movement from a filled cell starts a drag, and release either
 * swaps heroes or, if the pointer did not move, opens the context menu. After each hero change,
 * the summed power goes to CtrlParentUI.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using KingAssist.Game;

namespace KingAssist
{
    /// <summary>
    /// 阵型编辑控件
    /// </summary>
    class FormationPanel : Control
    {
        /// <summary>
        /// Drawing and hit-testing both use copies grown by minus this value. The inset is the same
        /// for both, so a click in the gap between two cells hits nothing.
        /// </summary>
        const int CHINK_WIDTH = 2;
        /// <summary>
        /// Subtracted from the client height before the height is split into cell size. Half of it
        /// is added to every top and left coordinate as a margin.
        /// </summary>
        const int OFFSET_SPACE = 40;

        /// <summary>
        /// Caps how many cells may hold a hero, and is also the divisor that sets cell size from
        /// the control height.
        /// </summary>
        public const int MaxHeroes = 5;

        private System.ComponentModel.IContainer components = null;

        public string ClassType = string.Empty; //武将职业，用于选将

        /// <summary>
        /// Copied into FormationInfo.name by BuildFormation and reset to empty by ClearHeroes.
        /// </summary>
        public string ZhenxingName = string.Empty;
     
        private Font m_txtFont;
        private Font m_LargeFont;
        private StringFormat m_sfCenter;
        private StringFormat m_sfRightCenter;
        //使用时不必释放
        private Dictionary<Color, Pen> m_PenDict;
        /// <summary>
        /// Pens and brushes are created once per colour and reused. Callers that change a shared
        /// pen's Width must set it back to 1, or later outlines in that colour draw thick.
        /// </summary>
        private Dictionary<Color, SolidBrush> m_BrushDict;

        /// <summary>
        /// Cell order matters: GetCurrentPos returns the first cell that contains a point, and the
        /// "next cell" searches in AddHeroVo and recall walk this order and wrap around.
        /// </summary>
        private List<HexCell> m_HeroCtrlList;
        /// <summary>
        /// Set on the first mouse move after a press on a filled, enabled cell. It stays the same
        /// cell until ClearTempValues.
        /// </summary>
        private HexCell m_DragObj; //拖动对象
        /// <summary>
        /// Holds a hero's idx, not a list index. 0 means no chief is set.
        /// </summary>
        public int ChiefHeroIndex; //主将
        private ContextMenuStrip m_RightMenu;


        private HexCell m_SelectedObj; //当前选择对象
        public IHeroCallback CtrlParentUI;//阵型编辑控件依赖的父窗体

        /// <summary>
        /// A value of -1 means no left press is in progress. OnMouseMove checks for values &gt;= 0
        /// before it treats movement as a drag.
        /// </summary>
        private int m_nMouseDownX = -1;
        private int m_nMouseDownY = -1;
        private int m_nDragOverX = -1;
        private int m_nDragOverY = -1;
        private int m_nLastMovePos = -1;


        public FormationPanel()
        {
            InitializeComponent();
            m_txtFont = new Font("Arial", 8);
            m_LargeFont = new Font("Arial", 13);
            m_sfCenter = new StringFormat();
            m_sfCenter.Alignment = StringAlignment.Center;
            m_sfCenter.LineAlignment = StringAlignment.Center;

            m_sfRightCenter = new StringFormat();
            m_sfRightCenter.Alignment = StringAlignment.Center;
            m_sfRightCenter.LineAlignment = StringAlignment.Far;
            m_PenDict = new Dictionary<Color, Pen>();
            m_BrushDict = new Dictionary<Color, SolidBrush>();
            m_HeroCtrlList = new List<HexCell>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        /// <summary>
        /// Only the first call builds cells, so calling it again after a resize keeps the old
        /// geometry. Example with a client height of 290: nSmall = (290-40)/5 = 50 and nLarge =
        /// (int)(50*0.866+0.5) = 43. Row y=-1 gets top 70, y=0 gets 145, y=1 gets 220. Column x=0
        /// gets left 7*43+20 = 321.
        /// </summary>
        public void Init()
        {
            Rectangle rcClient = this.DisplayRectangle;
            if (m_HeroCtrlList.Count == 0)
            {
                int nSmall = (rcClient.Height - OFFSET_SPACE) / MaxHeroes;
                int nLarge = (int)(nSmall * Math.Sqrt(3) / 2 + 0.5);

                int nTop, nLeft;
                HexCell heroCtrl;

                // Preset positions are added first, so they occupy the lowest list indexes.
                foreach (FormationPosition vo in TeamInfo.PresetHeroes)
                {
                    nTop = nSmall + OFFSET_SPACE / 2 + (vo.y + 1) * nSmall * 3 / 2;
                    nLeft = (vo.x + 7) * nLarge + OFFSET_SPACE / 2;

                    heroCtrl = new HexCell(new Point(nLeft, nTop), nSmall);
                    heroCtrl.x = vo.x;
                    heroCtrl.y = vo.y;

                    m_HeroCtrlList.Add(heroCtrl);
                }

                int nT, nL;
                HexCell heroDefend;

                // Fills the three rows -1..1. A row runs from -6+|row| to 6-|row| in steps of 2,
                // because of col += 1 plus the loop increment. That gives 7 columns in row 0 and 6
                // in rows ±1. A coordinate already taken by a preset cell is skipped, so no
                // position appears twice.
                for (int nRow = -1; nRow <= 1; nRow++)
                {
                    nT = nSmall + OFFSET_SPACE / 2 + (nRow + 1) * nSmall * 3 / 2;

                    //显示其他位置
                    for (int col = -6 + Math.Abs(nRow); col <= 6 - Math.Abs(nRow); col++)
                    {
                        bool bIn = false;
                        foreach (HexCell item in m_HeroCtrlList)
                        {
                            if (item.x == col && item.y == nRow)
                            {
                                bIn = true;
                                break;
                            }
                        }
                        if (bIn)
                        {
                            col += 1; //跳过
                            continue;
                        }

                        nL = (col + 7) * nLarge + OFFSET_SPACE / 2;

                        heroDefend = new HexCell(new Point(nL, nT), nSmall);
                        heroDefend.x = col;
                        heroDefend.y = nRow;
                        m_HeroCtrlList.Add(heroDefend);
                        col += 1; //跳过
                    }
                }
            }
        }
        /// <summary>
        /// Paints at once through a Graphics from CreateGraphics instead of waiting for Invalidate,
        /// so drag feedback keeps up with the mouse events. A control that is not Visible is
        /// skipped.
        /// </summary>
        public void FoceDraw()
        {
            PaintView();
        }
        private void PaintView()
        {
            if (this.Visible == false) //如果控件不在当前显示页面
                return;

            using (Graphics g = this.CreateGraphics())
            {
                PaintEventArgs pea = new PaintEventArgs(g, this.DisplayRectangle);
                this.OnPaint(pea);
            }
        }
        /// <summary>
        /// Everything is drawn into a buffer from BufferedGraphicsManager.Current and copied to the
        /// screen in one Render to avoid flicker. The order is background, then cells, then the
        /// drag ghost on top.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            BufferedGraphicsContext bufferContext = BufferedGraphicsManager.Current;
            BufferedGraphics bufferGraphics = bufferContext.Allocate(pe.Graphics, this.DisplayRectangle);
            bufferGraphics.Graphics.FillRectangle(GetSolidBrush(this.BackColor), this.DisplayRectangle);

            // Applies the same test as the drop in OnMouseUp: an enabled cell under the drag
            // point, other than the source. Painting it green shows where the release will swap.
            HexCell mergeObj = null;
            if (m_DragObj != null)
            {
                int posIndex = GetCurrentPos(m_nDragOverX, m_nDragOverY);
                if (posIndex >= 0
                    && m_HeroCtrlList[posIndex].IsDisable == false
                    )
                {
                    //可以合并
                    if (m_DragObj.x != m_HeroCtrlList[posIndex].x
                        || m_DragObj.y != m_HeroCtrlList[posIndex].y)
                    {
                        mergeObj = m_HeroCtrlList[posIndex];
                    }
                }
            }

            HexCell cloneObj;
            foreach (HexCell hCtrl in m_HeroCtrlList)
            {
                // Drawn from the clone grown by -CHINK_WIDTH, the same shape GetCurrentPos tests,
                // so the visible cell matches its clickable area.
                cloneObj = hCtrl.Clone();
                cloneObj.Grow(-CHINK_WIDTH);
                if (cloneObj.IsDisable)
                {
                    cloneObj.DrawFilled(bufferGraphics.Graphics, GetSolidBrush(Color.Gray));
                    cloneObj.DrawOutline(bufferGraphics.Graphics, GetPen(Color.Blue));
                }
                else
                {
                    if (hCtrl == mergeObj)
                        cloneObj.DrawFilled(bufferGraphics.Graphics, GetSolidBrush(Color.Green));

                    // The selection is matched by grid coordinates, not by reference.
                    if (m_SelectedObj != null
                        && m_SelectedObj.x == hCtrl.x
                        && m_SelectedObj.y == hCtrl.y
                        )
                    {
                        // The pen comes from the shared cache, so its width is widened only for
                        // this outline and then restored.
                        Pen curPen = GetPen(Color.Yellow);
                        curPen.Width = 2;
                        cloneObj.DrawOutline(bufferGraphics.Graphics, curPen);
                        curPen.Width = 1;
                    }
                    else
                        cloneObj.DrawOutline(bufferGraphics.Graphics, GetPen(Color.Blue));

                    Rectangle rcHero = cloneObj.GetBounds();

                    {
                        string strText = string.Empty;
                        // The chief's label uses the larger font. An empty cell shows the prompt
                        // only while fewer than MaxHeroes are placed, so once the formation is
                        // full, empty cells stay blank.
                        if (hCtrl.heroVo != null)
                        {
                            strText = string.Format("{0}\r\nLv {1}", hCtrl.heroVo.nm, hCtrl.heroVo.lv);
                            if (hCtrl.heroVo.idx == ChiefHeroIndex)
                            {
                                bufferGraphics.Graphics.DrawString(strText, m_LargeFont, GetSolidBrush(Color.White), rcHero, m_sfCenter);
                            }
                            else
                            {
                                bufferGraphics.Graphics.DrawString(strText, m_txtFont, GetSolidBrush(Color.White), rcHero, m_sfCenter);
                            }
                        }
                        else if (GetHeroCount() < MaxHeroes)
                        {
                            strText = "选择武将";
                            bufferGraphics.Graphics.DrawString(strText, m_txtFont, GetSolidBrush(Color.Black), rcHero, m_sfCenter);
                        }
                    }
                }
            }

            HexCell patchObj;
            Pen pen;

            {
                if (m_DragObj != null)
                {
                    //显示跟随
                    patchObj = m_DragObj.Clone();
                    // The ghost moves by the pointer's offset from the press point, so it keeps
                    // the grab position. For example, a press at (100,80) with the pointer now at
                    // (130,95) moves it by (30,15).
                    patchObj.Grow(-CHINK_WIDTH);
                    patchObj.Move(m_nDragOverX - m_nMouseDownX, m_nDragOverY - m_nMouseDownY);

                    pen = GetPen(Color.FromArgb(180, 180, 180));
                    pen.Width = 3;
                    patchObj.DrawOutline(bufferGraphics.Graphics, pen);
                    pen.Width = 1;

                    if (m_DragObj.heroVo != null)
                    {
                        string strText = string.Format("{0}\r\nLv {1}", m_DragObj.heroVo.nm, m_DragObj.heroVo.lv);
                        Rectangle rcPatch = patchObj.GetBounds();
                        bufferGraphics.Graphics.DrawString(strText, m_txtFont, GetSolidBrush(Color.FromArgb(180, 180, 180)), rcPatch, m_sfCenter);
                    }
                }
            }
            {
                // The buffer is released right after its single Render, so each paint allocates a
                // fresh one.
                bufferGraphics.Render(pe.Graphics);
                bufferGraphics.Dispose();
                pe.Dispose();
            }
        }
        /// <summary>
        /// Counts filled cells. AddHeroVo and OnPaint compare the result with MaxHeroes.
        /// </summary>
        private int GetHeroCount()
        {
            int n = 0;
            foreach (HexCell hCtrl in m_HeroCtrlList)
            {
                if (hCtrl.heroVo != null)
                    n++;
            }
            return n;
        }
        /// <summary>
        /// Creates each pen on first request and hands back the same instance afterwards. Callers
        /// must not dispose it.
        /// </summary>
        private Pen GetPen(Color clr)
        {
            if (!m_PenDict.ContainsKey(clr))
                m_PenDict.Add(clr, new Pen(clr, 1f));

            return m_PenDict[clr];
        }
        private SolidBrush GetSolidBrush(Color clr)
        {
            if (!m_BrushDict.ContainsKey(clr))
                m_BrushDict.Add(clr, new SolidBrush(clr));

            return m_BrushDict[clr];
        }
        #region 鼠标事件
        /// <summary>
        /// Only the left button records a start point, but any button selects the cell under the
        /// pointer. After a right press the start stays at -1, so OnMouseUp sees neither a click
        /// nor a drag.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus(); //使得键盘响应
            if (e.Button == MouseButtons.Left)
            {
                m_nMouseDownX = e.X;
                m_nMouseDownY = e.Y;
            }
            int curIndex = GetCurrentPos(e.X, e.Y);
            if (curIndex >= 0)
            {
                m_SelectedObj = m_HeroCtrlList[curIndex];
            }
        }
        /// <summary>
        /// A drag only starts from an enabled cell with a hero. Each move updates the drag-over
        /// point and repaints. Without a drag, only the cursor changes over cells.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_nMouseDownX >= 0 && m_nMouseDownY >= 0)
            {
                int nDragged = GetCurrentPos(m_nMouseDownX, m_nMouseDownY);
                if (nDragged >= 0
                    && m_HeroCtrlList[nDragged].IsDisable == false
                    && m_HeroCtrlList[nDragged].heroVo != null
                    )
                {
                    if (m_DragObj == null)
                    {
                        //第一次调用
                        m_DragObj = m_HeroCtrlList[nDragged];
                    }
                    m_nDragOverX = e.X;
                    m_nDragOverY = e.Y;
                    FoceDraw();
                    this.Cursor = Cursors.Hand;
                    return;
                }
            }

            int nOver = GetCurrentPos(e.X, e.Y);
            if (nOver >= 0)
                this.Cursor = Cursors.Hand;
            else
                this.Cursor = Cursors.Arrow;

            m_nLastMovePos = nOver;
        }

        /// <summary>
        /// A click means the release came at exactly the press coordinates. On a filled cell it
        /// clears the drag state, repaints and opens the menu at the screen point. On an empty cell
        /// it only repaints to show the new selection.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (m_nMouseDownX == e.X && m_nMouseDownY == e.Y)
            {
                if (m_SelectedObj != null && m_SelectedObj.heroVo != null)
                {
                    Point pt = new Point(e.X, e.Y);
                    pt = this.PointToScreen(pt); //控件右键菜单坐标
                    ClearTempValues();
                    FoceDraw();
                    ShowRightMenu(pt);
                }
                else
                {
                    FoceDraw();
                }
            }
            else if (m_DragObj != null)
            {
                //拖动完成
                int nOver = GetCurrentPos(m_nDragOverX, m_nDragOverY);
                if (nOver >= 0
                    && m_HeroCtrlList[nOver].IsDisable == false
                    )
                {
                    HexCell target = m_HeroCtrlList[nOver];
                    //可以合并
                    if (target.x != m_DragObj.x || target.y != m_DragObj.y)
                    {
                        // Heroes are swapped even when the target is empty, which moves the
                        // dragged hero. The selection follows it to the target.
                        KingAssist.Game.HeroVo tempObj = m_DragObj.heroVo;
                        m_DragObj.heroVo = target.heroVo;
                        target.heroVo = tempObj;

                        m_SelectedObj = target;
                    }
                }

                ClearTempValues();
                FoceDraw();
            }
            // Runs on every release, so the next press always starts from clean state.
            ClearTempValues();
        }
        /// <summary>
        /// Leaving the control drops any drag without swapping.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            ClearTempValues();
        }
        private void ClearTempValues()
        {
            m_DragObj = null;
            m_nMouseDownX = -1;
            m_nMouseDownY = -1;
            m_nDragOverX = -1;
            m_nDragOverY = -1;
        }
        /// <summary>
        /// The menu is built once and reused. Both handlers act on whatever m_SelectedObj is when
        /// an item is clicked.
        /// </summary>
        private void ShowRightMenu(Point pt)
        {
            if (m_RightMenu == null)
            {
                m_RightMenu = new ContextMenuStrip();
                ToolStripMenuItem menu = new ToolStripMenuItem("设为主将");
                menu.Click += new EventHandler(OnSetAsMasterMenuClicked);
                m_RightMenu.Items.Add(menu);
                
                menu = new ToolStripMenuItem("召回");
                menu.Click += new EventHandler(OnZhaohuiMenuClicked);
                m_RightMenu.Items.Add(menu);
            }

            m_RightMenu.Show(pt.X, pt.Y);
        }
        void OnSetAsMasterMenuClicked(object sender, EventArgs e)
        {
            if (m_SelectedObj != null && m_SelectedObj.heroVo != null)
            {
                // Stores the hero's idx, so the chief follows the hero if it is later dragged to
                // another cell.
                this.ChiefHeroIndex = m_SelectedObj.heroVo.idx;
                FoceDraw();
            }
        }
        //召回
        private void OnZhaohuiMenuClicked(object sender, EventArgs e)
        {
            // Recalling the chief picks a new one by scanning cyclically from the next cell. For
            // example, with 19 cells and the selected cell at 18, the scan starts at 0. The first
            // cell holding a hero becomes chief.
            if (m_SelectedObj != null && m_SelectedObj.heroVo != null)
            {
                if (m_SelectedObj.heroVo.idx == ChiefHeroIndex)
                {
                    ChiefHeroIndex = 0;

                    //找另外一个做主将
                    int nSelectIndex = m_HeroCtrlList.IndexOf(m_SelectedObj) + 1;
                    for (int n = 0; n < m_HeroCtrlList.Count - 1; n++)
                    {
                        if (nSelectIndex >= m_HeroCtrlList.Count)
                        {
                            nSelectIndex = 0;
                        }
                        if (m_HeroCtrlList[nSelectIndex].heroVo != null)
                        {
                            ChiefHeroIndex = m_HeroCtrlList[nSelectIndex].heroVo.idx;
                            break;
                        }

                        nSelectIndex++;
                    }
                }

                // The parent receives the hero before the cell is cleared, then gets the new power
                // total.
                if (CtrlParentUI != null)
                    CtrlParentUI.OnHeroSelected(m_SelectedObj.heroVo);

                //删除当前武将
                m_SelectedObj.heroVo = null;
                FoceDraw();
                UpdatePowerInfo();
            }
        }
        #endregion //鼠标事件

        /// <summary>
        /// Returns the index of the first cell whose inset copy contains the point, or -1 for gaps
        /// and the margin.
        /// </summary>
        private int GetCurrentPos(int nX, int nY)
        {
            int nLen = m_HeroCtrlList.Count;
            for (int i = 0; i < nLen; i++)
            {
                HexCell temp = m_HeroCtrlList[i].Clone();
                temp.Grow(-CHINK_WIDTH);

                if (temp.Contains(nX, nY))
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Looks a cell up by grid coordinates. Returns null when no cell has them.
        /// </summary>
        private HexCell FindHeroCtrl(int x, int y)
        {
            HexCell target = null;
            foreach (HexCell item in m_HeroCtrlList)
            {
                if (item.x == x && item.y == y)
                {
                    target = item;
                    break;
                }
            }
            return target;
        }
        /// <summary>
        /// Sums power over all filled cells and sends the text to CtrlParentUI. Without a parent,
        /// the total is computed but not shown.
        /// </summary>
        private void UpdatePowerInfo()
        {
            int totalPower = 0;
            foreach (HexCell item in m_HeroCtrlList)
            {
                if (item.heroVo != null)
                    totalPower += item.heroVo.power;
            }

            string s = string.Format("当前阵容战力：{0}", totalPower);
            if (CtrlParentUI != null)
                CtrlParentUI.ShowMessage(s);
        }
        /// <summary>
        /// Precondition: Init has already filled the list, because an empty selection falls back to
        /// cell 0. Returns false if the same idx is already placed, or if the selected cell is
        /// empty while MaxHeroes are placed. Replacing an occupied cell is allowed even when full.
        /// </summary>
        public bool AddHeroVo(HeroVo hVo)
        {
            if (m_SelectedObj == null) //未选择
            {
                m_SelectedObj = m_HeroCtrlList[0];
            }
            foreach (HexCell heroCtrl in m_HeroCtrlList)
            {
                if (heroCtrl.heroVo != null && hVo.idx == heroCtrl.heroVo.idx)
                {
                    return false; //此武将已上阵
                }
            }
            if (m_SelectedObj.heroVo == null
                && GetHeroCount() >= MaxHeroes
                )
            {
                return false; //满员
            }

            bool bIsMaster = false;
            // A replaced hero is handed to the parent, and if it was chief, the newcomer inherits
            // the role.
            if (m_SelectedObj.heroVo != null)
            {
                bIsMaster = (this.ChiefHeroIndex == m_SelectedObj.heroVo.idx);
                if (CtrlParentUI != null)
                    CtrlParentUI.OnHeroSelected(m_SelectedObj.heroVo); //去掉
            }
            m_SelectedObj.heroVo = hVo;
            
            // The first hero placed in an empty formation becomes chief.
            if (ChiefHeroIndex == 0 || bIsMaster)
                ChiefHeroIndex = hVo.idx;
            
            // While there is room, the selection moves to the next enabled cell, wrapping to 0,
            // even if that cell already holds a hero. Once full, the selection stays on the cell
            // just filled.
            if (GetHeroCount() < MaxHeroes)
            {
                //选中下一格
                int nSelectIndex = m_HeroCtrlList.IndexOf(m_SelectedObj) + 1;
                for (int n = 0; n < m_HeroCtrlList.Count; n++)
                {
                    if (nSelectIndex >= m_HeroCtrlList.Count)
                    {
                        nSelectIndex = 0;
                    }
                    if (m_HeroCtrlList[nSelectIndex].IsDisable == false)
                    {
                        m_SelectedObj = m_HeroCtrlList[nSelectIndex];
                        break;
                    }

                    nSelectIndex++;
                }
            }

            UpdatePowerInfo();
            return true;
        }
        /// <summary>
        /// 设置武将到阵型，用于加载
        /// </summary>
        /// <param name="hVo"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public void SetHeroAt(HeroVo hVo, int x, int y)
        {
            // Unknown coordinates are ignored. Unlike AddHeroVo, there is no duplicate check, no
            // limit check and no chief update.
            HexCell target = FindHeroCtrl(x, y);
            if (target != null)
                target.heroVo = hVo;

            UpdatePowerInfo();
        }
        /// <summary>
        /// 清除用户绘制结果
        /// </summary>
        public void ClearHeroes()
        {
            // Empties every cell but keeps the cell geometry, so Init does not need to run again.
            foreach (HexCell hCtrl in m_HeroCtrlList)
            {
                hCtrl.heroVo = null;
            }
            ChiefHeroIndex = 0;
            m_SelectedObj = null;

            ZhenxingName = string.Empty;

            UpdatePowerInfo();
        }

        /// <summary>
        /// 导出为阵型试图
        /// </summary>
        /// <returns></returns>
        public FormationInfo BuildFormation()
        {
            // Positions are listed in cell order, with chief as the hero idx. The result is null
            // when no hero is placed.
            FormationInfo vo = new FormationInfo();
            vo.name = ZhenxingName;
            vo.chief = ChiefHeroIndex;
            foreach (HexCell item in m_HeroCtrlList)
            {
                if (item.heroVo != null)
                {
                    FormationPosition posVo = new FormationPosition();
                    posVo.index = item.heroVo.idx;
                    posVo.x = item.x;
                    posVo.y = item.y;
                    vo.PosVoList.Add(posVo);
                }
            }
            if (vo.PosVoList.Count > 0)
                return vo;

            return null;
        }
    }
}
