/*
 * Draws a hexagonal grid of cells as a custom Windows Forms control and lets the user fill up to
 * five of them with heroes, one of whom is the leader. Init must run once after the control has
 * its size, because it builds the cell list that every other method indexes, and AddHeroVo reads
 * the first cell. The mouse handlers share the press point, the drag-over point and the pressed
 * and selected cells. A press records them, a move turns a press on a filled cell into a drag, and
 * a release either swaps heroes or opens the leader/recall menu. Every change repaints through
 * FoceDraw, and hero changes report the summed power to CtrlParentUI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using KingAssist.Game;

namespace KingAssist
{
	/// <summary>
	/// 阵型面板
	/// </summary>
	class FormationPanel : System.Windows.Forms.Control
	{
		/// <summary>
		/// Width of the outline around the selected cell; ordinary outlines use 1.
		/// </summary>
		const int CHINK_WIDTH = 2;
		/// <summary>
		/// Init subtracts this margin from the client height before sizing cells and adds half of
		/// it (20) to every cell's X and Y.
		/// </summary>
		const int OFFSET_SPACE = 40;//上下间空余
		/// <summary>
		/// 最大武将数量
		/// </summary>
		public const int MaxTeamSize = 5;

		private System.ComponentModel.IContainer components;
		private Font m_txtFont;
		private Font m_LargeFont;
		private StringFormat m_sfCenter = null;
		private StringFormat m_sfRightCenter = null;
		private Dictionary<Color, Pen> m_dictPens;
		private Dictionary<Color, SolidBrush> m_dictBrushes;
		/// <summary>
		/// All grid cells in build order, default slots first and then the filler cells of rows -1
		/// to 1; this order decides hit-test priority and the order in which selection and leader
		/// move on.
		/// </summary>
		private List<HexCell> m_posList;

		/// <summary>
		/// Holds a hero idx, not a cell index; 0 means no leader, so AddHeroVo gives the role to
		/// the next hero added.
		/// </summary>
		public int ChiefHeroIndex;
		private ContextMenuStrip m_menuStrip;

		public IHeroSelectionListener CtrlParentUI;
		public string ClassType = string.Empty;
		public string ZhenxingName = string.Empty;

		/// <summary>
		/// Left-button press position, -1 when no left press is active; OnMouseMove treats a valid
		/// pair as the button being held.
		/// </summary>
		int m_nMouseDownX = -1;
		int m_nMouseDownY = -1;
		/// <summary>
		/// Latest pointer position during a drag; OnMouseUp drops onto this point, not onto the
		/// release point.
		/// </summary>
		int m_nDragOverX = -1;
		int m_nDragOverY = -1;
		int m_nLastMovePos = -1;

		/// <summary>
		/// Non-null only while a drag is in progress.
		/// </summary>
		HexCell copiedOldObj = null;//按下的格子
		/// <summary>
		/// Cell that menu commands and AddHeroVo act on; a press outside every cell leaves it
		/// unchanged.
		/// </summary>
		HexCell m_selObj = null;//选中的格子

		/// <summary>
		/// 记录选中项信息
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnMouseDown(MouseEventArgs eventArgs)
		{
			base.OnMouseDown(eventArgs);

			this.Focus();
			// Only the left button records a press point, so only a left release can match it and
			// open the menu; a right click never does.
			if (eventArgs.Button == MouseButtons.Left)
			{
				m_nMouseDownX = eventArgs.X;
				m_nMouseDownY = eventArgs.Y;
			}

			int pos = FindPointIndex(eventArgs.X, eventArgs.Y);
			if (-1 < pos)
			{
				m_selObj = m_posList[pos];
			}
		}

		/// <summary>
		/// 移动武将
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnMouseMove(MouseEventArgs eventArgs)
		{
			base.OnMouseMove(eventArgs);

			if (-1 < m_nMouseDownX && -1 < m_nMouseDownY)
			{
				// Tests the press point rather than the current one, so a drag starts only when
				// the press landed on an enabled cell holding a hero, wherever the pointer is now.
				int pos = FindPointIndex(m_nMouseDownX, m_nMouseDownY);
				if (-1 < pos
					&& !m_posList[pos].IsDisable
					&& m_posList[pos].heroVo != null)
				{
					// Set once per press; ResetDragState clears it on release or when the pointer
					// leaves.
					if (copiedOldObj == null)
					{
						copiedOldObj = m_posList[pos];
					}

					m_nDragOverX = eventArgs.X;
					m_nDragOverY = eventArgs.Y;

					//移动
					FoceDraw();

					Cursor = Cursors.Hand;
					// Skips the hover cursor update below so the hand cursor stays for the whole
					// drag.
					return;
				}
			}

			int index = FindPointIndex(eventArgs.X, eventArgs.Y);
			if (-1 < index)
			{
				Cursor = Cursors.Hand;
			}
			else
			{
				Cursor = Cursors.Arrow;
			}

			m_nLastMovePos = index;
		}

		/// <summary>
		/// Called on every release and on leaving the control, so a drag that leaves the control is
		/// dropped without any swap.
		/// </summary>
		void ResetDragState()
		{
			copiedOldObj = null;
			m_nMouseDownX = -1;
			m_nMouseDownY = -1;
			m_nDragOverX = -1;
			m_nDragOverY = -1;
		}

		/// <summary>
		/// Builds the menu on first use and reuses it afterwards; pt must be in screen coordinates.
		/// </summary>
		private void ShowoMenu(Point pt)
		{
			if (m_menuStrip == null)
			{
				m_menuStrip = new System.Windows.Forms.ContextMenuStrip();
				ToolStripMenuItem item = new ToolStripMenuItem("设为主将");
				item.Click += new System.EventHandler(SetZhujiang);
				m_menuStrip.Items.Add(item);

				item = new ToolStripMenuItem("召回");
				item.Click += new System.EventHandler(OnZhaohuiMenuClicked);
				m_menuStrip.Items.Add(item);
			}

			m_menuStrip.Show(pt.X, pt.Y);
		}

		private void SetZhujiang(object sender, System.EventArgs e)
		{
			if (m_selObj != null &&
				m_selObj.heroVo != null)
			{
				// The leader is stored as a hero idx, so it follows the hero when that hero is
				// dragged to another cell.
				ChiefHeroIndex = m_selObj.heroVo.idx;
				FoceDraw();
			}
		}

		/// <summary>
		/// 将武将放入格子
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnMouseUp(MouseEventArgs eventArgs)
		{
			base.OnMouseUp(eventArgs);

			// 鼠标在未移动情况下释放
			if (m_nMouseDownX == eventArgs.X && m_nMouseDownY == eventArgs.Y)
			{
				if (m_selObj != null)
				{
					if (m_selObj.heroVo != null)
					{
						Point pt = new Point(eventArgs.X, eventArgs.Y);
						pt = PointToScreen(pt);

						// Drag state is cleared before painting so no dragged copy is drawn under
						// the menu.
						ResetDragState();
						FoceDraw();

						ShowoMenu(pt);
					}
					else
					{
						FoceDraw();
					}
				}
				else
				{
					FoceDraw();
				}
			}
			else if (copiedOldObj != null)
			{
				// A drop outside every cell or onto a disabled cell leaves both cells unchanged.
				int pos = FindPointIndex(m_nDragOverX, m_nDragOverY);
				if (-1 < pos
					&& !m_posList[pos].IsDisable)
				{
					HexCell posNewObj = m_posList[pos];
					// Swapping with an empty target moves the hero, and the selection follows it.
					// Example: hero A at (-2,0) dropped on an empty (0,0) leaves (-2,0) empty and
					// (0,0) holding A, selected.
					if (posNewObj.x != copiedOldObj.x || posNewObj.y != copiedOldObj.y)
					{
						//交换数据
						HeroInfo tmpHeroVo = copiedOldObj.heroVo;
						copiedOldObj.heroVo = posNewObj.heroVo;
						posNewObj.heroVo = tmpHeroVo;

						m_selObj = posNewObj;
					}
				}

				ResetDragState();
				FoceDraw();
			}


			// Runs after both branches so the next move never sees a stale press.
			ResetDragState();
		}

		protected override void OnMouseLeave(EventArgs eventArgs)
		{
			base.OnMouseLeave(eventArgs);
			ResetDragState();
		}

		/// <summary>
		/// 求出点所在格子位置
		/// </summary>
		/// <param name="nX"></param>
		/// <param name="nY"></param>
		/// <returns>-1，没有</returns>
		int FindPointIndex(int nX, int nY)
		{
			// Hit-tests the same resized copy that OnPaint outlines, so clicks match the drawn
			// shape; the first match in list order wins.
			for (int i = 0; i < m_posList.Count; i++)
			{
				HexCell pointObj = m_posList[i].Clone();
				pointObj.Resize(-2);
				if (pointObj.Contains(nX, nY))
				{
					return i;
				}
			}
			return -1;
		}

		/// <summary>
		/// Looks up a cell by grid coordinates rather than pixels; returns null when no cell has
		/// them.
		/// </summary>
		HexCell FindCell(int x, int y)
		{
			HexCell result = null;
			foreach (HexCell pointObj in m_posList)
			{
				if (pointObj.x == x && pointObj.y == y)
				{
					result = pointObj;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// 计算总战斗力
		/// </summary>
		void CalculateCombat()
		{
			int nCombat = 0;

			foreach (HexCell p in m_posList)
			{
				if (p.heroVo != null)
				{
					// Sums power over filled cells only; an empty grid reports 0.
					nCombat += p.heroVo.power;
				}
			}

			{
				string msg = string.Format("当前阵容战力：{0}", nCombat);
				if (CtrlParentUI != null)
				{
					CtrlParentUI.OnInfoReceived(msg);
				}
			}
		}

		private void OnZhaohuiMenuClicked(object sender, System.EventArgs e)
		{
			if (m_selObj != null && m_selObj.heroVo != null)
			{
				// Recalling the leader passes the role to the first hero found scanning forward
				// from the recalled cell, wrapping to the start of the list.
				if (m_selObj.heroVo.idx == ChiefHeroIndex)
				{
					ChiefHeroIndex = 0;

					//设置下一个最有可能的主将
					int pos = m_posList.IndexOf(m_selObj) + 1;
					for (int i = 0; i < m_posList.Count - 1; i++)
					{
						if (pos >= m_posList.Count)
						{
							pos = 0;
						}
						if (m_posList[pos].heroVo != null)
						{
							ChiefHeroIndex = m_posList[pos].heroVo.idx;
							break;
						}
						pos++;
					}
				}

				// The parent receives the recalled hero before its cell is cleared.
				if (CtrlParentUI != null)
				{
					CtrlParentUI.OnHeroSelected(m_selObj.heroVo);
				}
				m_selObj.heroVo = null;

				FoceDraw();
				CalculateCombat();
			}
		}

		/// <summary>
		/// 初始化格子
		/// </summary>
		public void Init()
		{
			Rectangle rtClient = this.DisplayRectangle;
			// Runs only while the list is empty, so later calls change nothing, even after a
			// resize.
			if (m_posList.Count == 0)
			{
				// Five cell heights fit into the client height minus the margin, and the width is
				// √3/2 of that, rounded. Example: a 240-pixel-tall control gives nHeight 40 and
				// nWidth 35.
				int nHeight = (rtClient.Height - OFFSET_SPACE) / MaxTeamSize;
				int nWidth = (int)(nHeight * Math.Sqrt(3) / 2 + 0.5);
				{
					int nX, nY;
					HexCell zhenxingobj;

					foreach (HeroSlotVo pointObj in HeroTeamVo.DefaultHeroSlots)
					{
						// Rows are 1.5 cell heights apart and columns one width per x step,
						// shifted by 7 so x=-6 lands on column 1. With the numbers above, y=-1, 0
						// and 1 give Y 60, 120 and 180, and x=-6 gives X 55.
						nY = nHeight + OFFSET_SPACE / 2 + (pointObj.y + 1) * nHeight * 3 / 2;
						nX = (pointObj.x + 7) * nWidth + OFFSET_SPACE / 2;

						zhenxingobj = new HexCell(new Point(nX, nY), nHeight);
						zhenxingobj.x = pointObj.x;
						zhenxingobj.y = pointObj.y;

						m_posList.Add(zhenxingobj);
					}

					// Fills every second x on each row, -6..6 on the middle row (7 cells) and
					// -5..5 on the outer rows (6 cells), skipping coordinates a default slot
					// already took.
					for (int nLineY = -1; nLineY <= 1; nLineY++)
					{
						nY = nHeight + OFFSET_SPACE / 2 + (nLineY + 1) * nHeight * 3 / 2;

						for (int nLineX = -(6 - System.Math.Abs(nLineY)); nLineX <= (6 - System.Math.Abs(nLineY)); )
						{
							bool bHave = false;
							foreach (HexCell p in m_posList)
							{
								if (p.x == nLineX && p.y == nLineY)
								{
									bHave = true;
									break;
								}
							}
							if (bHave)
							{
								nLineX += 2;
								continue;
							}

							nX = (nLineX + 7) * nWidth + OFFSET_SPACE / 2;
							zhenxingobj = new HexCell(new Point(nX, nY), nHeight);
							zhenxingobj.x = nLineX;
							zhenxingobj.y = nLineY;

							m_posList.Add(zhenxingobj);

							nLineX += 2;
						}
					}
				}
			}
		}

		public void FoceDraw()
		{
			PaintView();
		}

		private void PaintView()
		{
			if (!this.Visible)
			{
				return;
			}

			// Paints at once with a new Graphics instead of invalidating, and draws nothing while
			// the control is hidden.
			using (Graphics g = this.CreateGraphics())
			{
				PaintEventArgs eventArgs = new PaintEventArgs(g, this.DisplayRectangle);
				OnPaint(eventArgs);
			}
		}

		/// <summary>
		/// 绘图
		/// </summary>
		/// <param name="eventArgs"></param>
		protected override void OnPaint(PaintEventArgs eventArgs)
		{
			// Draws into an off-screen buffer and copies it to the screen in one step.
			BufferedGraphicsContext currentContext = BufferedGraphicsManager.Current;
			BufferedGraphics bufGraphics = currentContext.Allocate(eventArgs.Graphics, this.DisplayRectangle);

			bufGraphics.Graphics.FillRectangle(GetBrush(this.BackColor), this.DisplayRectangle);

			#region

			HexCell moveInObj = null;
			// Only an enabled cell under the drag point that is not the source gets the green
			// fill, the same rule OnMouseUp uses before swapping.
			if (copiedOldObj != null)
			{
				int pos = FindPointIndex(m_nDragOverX, m_nDragOverY);
				if (pos >= 0 && !m_posList[pos].IsDisable)
				{
					if (copiedOldObj.x != m_posList[pos].x || copiedOldObj.y != m_posList[pos].y)
					{
						moveInObj = m_posList[pos];
					}
				}
			}

			foreach (HexCell p in m_posList)
			{
				HexCell pointObj = p.Clone();
				pointObj.Resize(-2);

				if (pointObj.IsDisable)
				{
					pointObj.FillShape(bufGraphics.Graphics, GetBrush(Color.Gray));
					pointObj.DrawOutline(bufGraphics.Graphics, GetPen(Color.Blue));
				}
				else
				{
					if (p == moveInObj)
					{
						pointObj.FillShape(bufGraphics.Graphics, GetBrush(Color.Green));
					}

					if (m_selObj != null &&
						m_selObj.x == p.x && m_selObj.y == p.y)
					{
						Pen pen = GetPen(Color.Yellow);
						// Pens are cached per color and shared, so the width is set back to 1
						// afterwards; otherwise every later outline in that color would stay
						// thick.
						pen.Width = CHINK_WIDTH;
						pointObj.DrawOutline(bufGraphics.Graphics, pen);
						pen.Width = 1;
					}
					else
					{
						pointObj.DrawOutline(bufGraphics.Graphics, GetPen(Color.Blue));
					}
					Rectangle rtArea = pointObj.GetBounds();

					string strText = string.Empty;
					if (p.heroVo != null)
					{
						strText = string.Format("{0}\r\nLv {1}", p.heroVo.nm, p.heroVo.lv);
						if (p.heroVo.idx == ChiefHeroIndex)
						{
							bufGraphics.Graphics.DrawString(strText, m_LargeFont, GetBrush(Color.White), rtArea, m_sfCenter);
						}
						else
						{
							bufGraphics.Graphics.DrawString(strText, m_txtFont, GetBrush(Color.White), rtArea, m_sfCenter);
						}
					}
					else if (GetHeroNum() < MaxTeamSize)
					{
						strText = "选择武将";
						bufGraphics.Graphics.DrawString(strText, m_txtFont, GetBrush(Color.Black), rtArea, m_sfCenter);
					}
				}
			}
			#endregion

			#region 绘制将移动的武将

			if (copiedOldObj != null)
			{
				HexCell movePointObj = copiedOldObj.Clone();
				movePointObj.Resize(-2);
				// Shifts the dragged copy by the pointer movement since the press and draws it
				// grey on top of the grid.
				movePointObj.Move(m_nDragOverX - m_nMouseDownX, m_nDragOverY - m_nMouseDownY);

				Pen pen = GetPen(Color.FromArgb(180, 180, 180));
				pen.Width = 3;
				movePointObj.DrawOutline(bufGraphics.Graphics, pen);
				pen.Width = 1;

				if (copiedOldObj.heroVo != null)
				{
					string strText = string.Format("{0}\r\nLv {1}",
						copiedOldObj.heroVo.nm,
						copiedOldObj.heroVo.lv);

					Rectangle rtArea = movePointObj.GetBounds();
					bufGraphics.Graphics.DrawString(
						strText,
						m_txtFont,
						GetBrush(Color.FromArgb(180, 180, 180)),
						rtArea,
						m_sfCenter
					);
				}
			}

			#endregion

			bufGraphics.Render(eventArgs.Graphics);
			bufGraphics.Dispose();
			eventArgs.Dispose();
		}

		/// <summary>
		/// 取得当前阵容武将数量
		/// </summary>
		/// <returns></returns>
		int GetHeroNum()
		{
			int nHeros = 0;
			foreach (HexCell p in m_posList)
			{
				if (p.heroVo != null)
				{
					nHeros++;
				}
			}
			return nHeros;
		}

		private Pen GetPen(Color clr)
		{
			// Creates one pen per color on first request and returns the cached one afterwards;
			// the same holds for brushes below.
			if (!m_dictPens.ContainsKey(clr))
			{
				m_dictPens.Add(clr, new Pen(clr, 1));
			}

			return m_dictPens[clr];
		}

		private SolidBrush GetBrush(Color clr)
		{
			if (!m_dictBrushes.ContainsKey(clr))
			{
				m_dictBrushes.Add(clr, new SolidBrush(clr));
			}

			return m_dictBrushes[clr];
		}

		public FormationPanel()
		{
			// 该调用是 Windows.Forms 窗体设计器所必需的。
			InitializeComponent();

			m_txtFont = new Font("Arial", 8.0f);
			m_LargeFont = new Font("Arial", 13.0f);
			m_sfCenter = new StringFormat();
			m_sfCenter.Alignment = StringAlignment.Center;
			m_sfCenter.LineAlignment = StringAlignment.Center;
			m_sfRightCenter = new StringFormat();
			m_sfRightCenter.Alignment = StringAlignment.Center;
			m_sfRightCenter.LineAlignment = StringAlignment.Far;

			m_dictPens = new Dictionary<Color, Pen>();
			m_dictBrushes = new Dictionary<Color, SolidBrush>();
			m_posList = new List<HexCell>();
		}

		public bool AddHeroVo(HeroInfo hVo)
		{
			// With no selection the first cell is used, which needs Init to have built the list.
			if (m_selObj == null)
			{
				m_selObj = m_posList[0];
			}
			#region check

			//重复添加武将
			foreach (HexCell p in m_posList)
			{
				if (p.heroVo != null && hVo.idx == p.heroVo.idx)
				{
					return false;
				}
			}

			//布阵格子已满
			if (m_selObj.heroVo == null && GetHeroNum() >= MaxTeamSize)
			{
				return false;
			}

			#endregion

			bool bChief = false;
			// The displaced hero goes back to the parent, and if it was the leader the newcomer
			// inherits the role.
			if (m_selObj.heroVo != null)
			{
				bChief = ChiefHeroIndex == m_selObj.heroVo.idx;
				if (CtrlParentUI != null)
				{
					CtrlParentUI.OnHeroSelected(m_selObj.heroVo);
				}
			}

			//add
			m_selObj.heroVo = hVo;

			if (ChiefHeroIndex == 0 || bChief)
			{
				ChiefHeroIndex = hVo.idx;
			}

			// Moves the selection to the next enabled cell, wrapping to index 0, so repeated adds
			// fill cells in list order; that cell may already hold a hero, which the next add
			// would replace.
			if (GetHeroNum() < MaxTeamSize)
			{
				int pos = m_posList.IndexOf(m_selObj) + 1;
				for (int i = 0; i < m_posList.Count; i++)
				{
					if (pos >= m_posList.Count)
					{
						pos = 0;
					}
					if (!m_posList[pos].IsDisable)
					{
						m_selObj = m_posList[pos];
						break;
					}
					pos++;
				}
			}

			CalculateCombat();
			return true;
		}

		/// <summary>
		/// 换阵型时设置武将
		/// </summary>
		/// <param name="hVo"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		public void SetHeroAt(HeroInfo hVo, int x, int y)
		{
			// Places a hero by grid coordinate with no duplicate or team-size check and no
			// repaint; an unknown coordinate changes nothing but still reports power.
			HexCell posObj = FindCell(x, y);
			if (posObj != null)
			{
				posObj.heroVo = hVo;
			}

			CalculateCombat();
		}

		/// <summary>
		/// Resets heroes, leader, selection and name without repainting.
		/// </summary>
		public void ClearFormation()
		{
			foreach (HexCell p in m_posList)
			{
				p.heroVo = null;
			}
			ChiefHeroIndex = 0;
			m_selObj = null;
			ZhenxingName = string.Empty;
			CalculateCombat();
		}

		/// <summary>
		/// 依赖阵型对象
		/// </summary>
		/// <returns></returns>
		public Formation BuildSaveData()
		{
			// Saves each filled cell as hero idx plus grid coordinates; returns null when no cell
			// holds a hero.
			Formation ctrlRelyInfo = new Formation();
			ctrlRelyInfo.name = ZhenxingName;
			ctrlRelyInfo.chief = ChiefHeroIndex;

			HeroSlotVo ipVo;
			foreach (HexCell p in m_posList)
			{
				if (p.heroVo != null)
				{
					ipVo = new HeroSlotVo();
					ipVo.index = p.heroVo.idx;
					ipVo.x = p.x;
					ipVo.y = p.y;
					ctrlRelyInfo.PosVoList.Add(ipVo);
				}
			}
			if (ctrlRelyInfo.PosVoList.Count > 0)
			{
				return ctrlRelyInfo;
			}
			return null;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
