/*
 * The world map control of the 世界地图 page: every city of CityMap drawn at its configured position
 * with its roads, the player's city ringed in red and the searched city framed. The mouse wheel
 * zooms around the pointer. Pointing at a city reports it to the page (OnCityEntered, null when the
 * pointer leaves it), and clicking a city opens a menu whose items call the page back: go there
 * (OnCityHovered), clear bandits (OnCityLeft), spar with its hero (OnCitySelected) and add it as a
 * personal war target (OnClickAddPersonalWar). ResetView fits the whole map into the control,
 * RefreshMap repaints (from any thread) and CenterOnCity centres the view on a city.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace KingAssist
{
    /// <summary>
    /// 世界地图控件
    /// </summary>
    class CityMapControl : Control
    {
        private const float MIN_SCALE = 0.2f;
        private const float MAX_SCALE = 5.0f;
        private const int CITY_RADIUS = 6; // 城池圆点半径
        private const int MAP_MARGIN = 30;
        private static readonly Pen HoverPen = new Pen(Color.White, 2);

        private Dictionary<int, CityInfo> m_CityDict;
        private Color m_BkColor = Color.Olive;
        private int m_nCurCity;         // 玩家所在城池
        private int m_nFocusCity = -1;  // 查找到的城池
        private CityInfo m_HoverCity;   // 鼠标所指城池
        private ICityInteraction m_ParentUI;

        // 缩放比例和视图中心(地图坐标)
        private float m_fScale = 1.0f;
        private PointF m_ptCenter = PointF.Empty;

        private ContextMenuStrip m_CityMenu;
        private CityInfo m_MenuCity;    // 菜单对应的城池

        public CityMapControl()
        {
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            this.m_CityMenu = new ContextMenuStrip();
        }

        public Color BkColor
        {
            get { return m_BkColor; }
            set
            {
                m_BkColor = value;
                RefreshMap();
            }
        }

        /// <summary>
        /// The player's city; set from the game threads as the player moves.
        /// </summary>
        public int CurCity
        {
            get { return m_nCurCity; }
            set
            {
                m_nCurCity = value;
                RefreshMap();
            }
        }

        public ICityInteraction ParentUI
        {
            get { return m_ParentUI; }
            set { m_ParentUI = value; }
        }

        public void Init(Dictionary<int, CityInfo> dict)
        {
            m_CityDict = dict;
            ResetView();
        }

        /// <summary>
        /// Scales and centres the view so every city fits into the control.
        /// </summary>
        public void ResetView()
        {
            if (m_CityDict == null || m_CityDict.Count == 0)
            {
                return;
            }
            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            foreach (CityInfo city in m_CityDict.Values)
            {
                minX = Math.Min(minX, city.x);
                minY = Math.Min(minY, city.y);
                maxX = Math.Max(maxX, city.x);
                maxY = Math.Max(maxY, city.y);
            }
            float sx = (float)(this.Width - 2 * MAP_MARGIN) / Math.Max(1, maxX - minX);
            float sy = (float)(this.Height - 2 * MAP_MARGIN) / Math.Max(1, maxY - minY);
            m_fScale = Math.Max(MIN_SCALE, Math.Min(MAX_SCALE, Math.Min(sx, sy)));
            m_ptCenter = new PointF((minX + maxX) / 2.0f, (minY + maxY) / 2.0f);
            RefreshMap();
        }

        /// <summary>
        /// Repaints the map; callable from any thread.
        /// </summary>
        public void RefreshMap()
        {
            if (!this.IsHandleCreated)
            {
                return;
            }
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(this.Invalidate));
            }
            else
            {
                this.Invalidate();
            }
        }

        /// <summary>
        /// Moves the view centre to the city and frames it as the found city.
        /// </summary>
        public void CenterOnCity(int cityId)
        {
            if (m_CityDict == null || !m_CityDict.ContainsKey(cityId))
            {
                return;
            }
            CityInfo city = m_CityDict[cityId];
            m_ptCenter = new PointF(city.x, city.y);
            m_nFocusCity = cityId;
        }

        private PointF ToScreen(float x, float y)
        {
            return new PointF((x - m_ptCenter.X) * m_fScale + this.Width / 2.0f,
                (y - m_ptCenter.Y) * m_fScale + this.Height / 2.0f);
        }

        private PointF ToMap(Point pt)
        {
            return new PointF((pt.X - this.Width / 2.0f) / m_fScale + m_ptCenter.X,
                (pt.Y - this.Height / 2.0f) / m_fScale + m_ptCenter.Y);
        }

        private int GetCityRadius(CityInfo city)
        {
            // 都城和关城画大一些
            if (city.cityConfig != null && (city.cityConfig.sizeName == "都城" || city.cityConfig.sizeName == "关城"))
            {
                return CITY_RADIUS * 3 / 2;
            }
            return CITY_RADIUS;
        }

        private CityInfo HitTest(Point pt)
        {
            if (m_CityDict == null)
            {
                return null;
            }
            foreach (CityInfo city in m_CityDict.Values)
            {
                PointF pos = ToScreen(city.x, city.y);
                float dx = pt.X - pos.X, dy = pt.Y - pos.Y;
                float r = GetCityRadius(city) + 2;
                if (dx * dx + dy * dy <= r * r)
                {
                    return city;
                }
            }
            return null;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(m_BkColor);
            if (m_CityDict == null)
            {
                return;
            }
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // 道路：每条路只画一次
            using (Pen roadPen = new Pen(Color.FromArgb(200, 180, 140), 2))
            {
                foreach (CityInfo city in m_CityDict.Values)
                {
                    foreach (PathInfo path in city.linkCitys)
                    {
                        if (path.ToCity.id > city.id)
                        {
                            g.DrawLine(roadPen, ToScreen(city.x, city.y), ToScreen(path.ToCity.x, path.ToCity.y));
                        }
                    }
                }
            }

            foreach (CityInfo city in m_CityDict.Values)
            {
                PointF pos = ToScreen(city.x, city.y);
                int r = GetCityRadius(city);
                RectangleF rc = new RectangleF(pos.X - r, pos.Y - r, 2 * r, 2 * r);

                // 已占领的城池为黄色，可开放为绿色，其余为灰色
                Color fill = Color.Gray;
                if (city.openStatus == CityMap.OPEN_WORLD_STATE)
                {
                    fill = Color.Gold;
                }
                else if (city.openStatus == CityMap.OPEN_ENABLE)
                {
                    fill = Color.LightGreen;
                }
                using (Brush br = new SolidBrush(fill))
                {
                    g.FillEllipse(br, rc);
                }
                g.DrawEllipse(city == m_HoverCity ? HoverPen : Pens.Black, rc);

                // 玩家所在城池
                if (city.id == m_nCurCity)
                {
                    using (Pen curPen = new Pen(Color.Red, 2))
                    {
                        g.DrawEllipse(curPen, pos.X - r - 4, pos.Y - r - 4, 2 * r + 8, 2 * r + 8);
                    }
                }
                // 查找到的城池
                if (city.id == m_nFocusCity)
                {
                    using (Pen focusPen = new Pen(Color.Blue, 2))
                    {
                        g.DrawRectangle(focusPen, pos.X - r - 6, pos.Y - r - 6, 2 * r + 12, 2 * r + 12);
                    }
                }

                SizeF sz = g.MeasureString(city.name, this.Font);
                g.DrawString(city.name, this.Font, Brushes.Black, pos.X - sz.Width / 2, pos.Y + r + 2);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            CityInfo city = HitTest(e.Location);
            if (city != m_HoverCity)
            {
                m_HoverCity = city;
                this.Cursor = city != null ? Cursors.Hand : Cursors.Default;
                if (m_ParentUI != null)
                {
                    m_ParentUI.OnCityEntered(city);
                }
                this.Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (m_HoverCity != null)
            {
                m_HoverCity = null;
                if (m_ParentUI != null)
                {
                    m_ParentUI.OnCityEntered(null);
                }
                this.Invalidate();
            }
        }

        /// <summary>
        /// Zooms in or out by a fifth per notch and keeps the map point under the pointer in place.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            PointF before = ToMap(e.Location);
            float scale = e.Delta > 0 ? m_fScale * 1.2f : m_fScale / 1.2f;
            m_fScale = Math.Max(MIN_SCALE, Math.Min(MAX_SCALE, scale));
            m_ptCenter = new PointF(before.X - (e.X - this.Width / 2.0f) / m_fScale,
                before.Y - (e.Y - this.Height / 2.0f) / m_fScale);
            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            this.Focus(); // 获得焦点才能收到滚轮消息
            CityInfo city = HitTest(e.Location);
            if (city == null || m_ParentUI == null)
            {
                return;
            }
            m_MenuCity = city;
            BuildCityMenu(city);
            m_CityMenu.Show(this, e.Location);
        }

        /// <summary>
        /// The sparring item needs a resident hero, and the war items a city open to personal war.
        /// </summary>
        private void BuildCityMenu(CityInfo city)
        {
            m_CityMenu.Items.Clear();
            m_CityMenu.Items.Add(string.Format("前往{0}", city.name), null, delegate { m_ParentUI.OnCityHovered(m_MenuCity); });
            m_CityMenu.Items.Add("剿匪", null, delegate { m_ParentUI.OnCityLeft(m_MenuCity); });
            if (!string.IsNullOrEmpty(city.OwerHero))
            {
                m_CityMenu.Items.Add(string.Format("切磋英雄<{0}>", city.OwerHero), null, delegate { m_ParentUI.OnCitySelected(m_MenuCity); });
            }
            if (city.cityConfig != null && city.IsPersonalWarCity)
            {
                m_CityMenu.Items.Add("添加个人城战(攻击)", null, delegate { m_ParentUI.OnClickAddPersonalWar(m_MenuCity, WarAction.Attack); });
                m_CityMenu.Items.Add("添加个人城战(防守)", null, delegate { m_ParentUI.OnClickAddPersonalWar(m_MenuCity, WarAction.Defend); });
            }
        }
    }
}
